// Stand-in for the Unity engine's UI (UnityEngine.UI): values are stored; nothing is drawn.
namespace UnityEngine.EventSystems
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
		/// <summary>The fade is not animated: the target is set at once.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
	}

	public class Image : Graphic
	{
		public Sprite overrideSprite { get; set; }
		public void SetNativeSize()
		{
			var s = overrideSprite;
			if (s) rectTransform.sizeDelta = s.rect.size;
		}
	}

	public class Text : Graphic
	{
		string value = "";
		public string text { get { return value; } set { this.value = value ?? ""; } }
		public int fontSize { get; set; }
	}

	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}

	public class Slider : Selectable
	{
		float current;
		public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
	}

	public class Scrollbar : Selectable
	{
		public float value { get; set; }
	}

	public class InputField : Selectable
	{
		string value = "";
		public string text { get { return value; } set { this.value = value ?? ""; } }
	}

	public class LayoutElement : EventSystems.UIBehaviour
	{
		/// <summary>
		/// Starts at 0 here, unlike Unity's LayoutElement, where it starts at -1 (unset), as
		/// preferredHeight does.
		/// </summary>
		public float preferredWidth { get; set; }
		public float preferredHeight { get; set; } = -1f;
	}
}
