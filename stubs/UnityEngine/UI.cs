// Stand-in for the Unity engine's UI (UnityEngine.UI): values are stored and events fire; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.EventSystems
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
		/// <summary>The fade is not animated: the target is set at once.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			var c = canvasRenderer.GetColor();
			canvasRenderer.SetColor(new Color(targetColor.r, targetColor.g, targetColor.b, useAlpha ? targetColor.a : c.a));
		}
		public virtual void SetNativeSize() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

		Sprite overrideSpriteValue;
		float fill = 1f;
		public Sprite sprite { get; set; }
		/// <summary>Reads as the shown sprite: the override when set, else sprite.</summary>
		public Sprite overrideSprite { get { return overrideSpriteValue ? overrideSpriteValue : sprite; } set { overrideSpriteValue = value; } }
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
		public override void SetNativeSize()
		{
			var s = overrideSprite;
			if (s) rectTransform.sizeDelta = s.rect.size;
		}
	}

	public class Text : MaskableGraphic
	{
		string value = "";
		public string text { get { return value; } set { this.value = value ?? ""; } }
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public bool IsInteractable() { return interactable; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		bool on;
		ToggleGroup toggleGroup;
		public ToggleGroup group
		{
			get { return toggleGroup; }
			set
			{
				OnDisable();
				toggleGroup = value;
				if (IsActive()) OnEnable();
			}
		}
		void OnEnable() { if (toggleGroup && !toggleGroup.toggles.Contains(this)) toggleGroup.toggles.Add(this); }
		void OnDisable() { if (toggleGroup) toggleGroup.toggles.Remove(this); }

		/// <summary>Setting it fires onValueChanged on a change; in a group, turning one on turns the others off.</summary>
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (toggleGroup && IsActive() && (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff)))
				{
					on = true;
					toggleGroup.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(on);
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		[System.NonSerialized] internal List<Toggle> toggles = new List<Toggle>();
		public bool allowSwitchOff { get; set; }
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (var t in toggles.ToArray()) if (t != toggle) t.isOn = false;
		}
		public bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }
		public IEnumerable<Toggle> ActiveToggles() { return toggles.FindAll(t => t.isOn); }
		public void SetAllTogglesOff()
		{
			bool keep = allowSwitchOff;
			allowSwitchOff = true;
			foreach (var t in toggles.ToArray()) t.isOn = false;
			allowSwitchOff = keep;
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }

		float current;
		public float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (current == v) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
		float current, handle = 0.2f;
		public float size { get { return handle; } set { handle = Mathf.Clamp01(value); } }
		public int numberOfSteps { get; set; }
		public float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (current == v) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public Text textComponent { get; set; }
		public int characterLimit { get; set; }

		string value = "";
		/// <summary>Cut to characterLimit (when above 0); fires onValueChanged on a change.</summary>
		public string text
		{
			get { return value; }
			set
			{
				var v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (this.value == v) return;
				this.value = v;
				if (textComponent) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class LayoutElement : UIBehaviour
	{
		public bool ignoreLayout { get; set; }
		public float minWidth { get; set; } = -1f;
		public float minHeight { get; set; } = -1f;
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
		public float flexibleWidth { get; set; } = -1f;
		public float flexibleHeight { get; set; } = -1f;
	}
}
