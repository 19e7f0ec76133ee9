using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every panel: starts hidden, Show activates and animates in, Hide animates out and deactivates.
/// </summary>
public class BasePanel : MonoBehaviour
{
	public const float DURATION = 0.3f;

	public enum eState
	{
		Start,
		Showing,
		Show,
		Hiding,
		Hide
	}

	protected Transform tm;
	private CanvasGroup canvasGroup;

	/// <summary>
	/// True from Show until Hide is called.
	/// </summary>
	public bool Visible { get; protected set; }

	/// <summary>
	/// Show only once the show animation has ended.
	/// </summary>
	public eState State { get; protected set; }

	protected virtual void Awake()
	{
		tm = transform;
		canvasGroup = GetComponent<CanvasGroup>();
	}

	/// <summary>
	/// Hides the panel unless it was shown before its first frame.
	/// </summary>
	protected virtual void Start()
	{
		if (State != eState.Start)
			return;

		Visible = false;
		gameObject.SetActive(false);
	}

	protected virtual void Update()
	{
	}

	public virtual void Show()
	{
		Show(true);
	}

	public virtual void Hide()
	{
		Hide(true);
	}

	/// <summary>
	/// anim false shows at once, without the animation.
	/// </summary>
	public void Show(bool anim)
	{
		Visible = true;
		State = eState.Showing;
		gameObject.SetActive(true);

		if (anim && gameObject.activeInHierarchy)
			StartCoroutine(AnimShow());
		else
			EndShow();
	}

	public void Hide(bool anim)
	{
		Visible = false;
		State = eState.Hiding;

		if (anim && gameObject.activeInHierarchy)
			StartCoroutine(AnimHide());
		else
			EndHide();
	}

	protected virtual IEnumerator AnimShow()
	{
		for (float time = 0; time < DURATION; time += Time.fixedDeltaTime)
		{
			SetAnim(time / DURATION);
			yield return new WaitForFixedUpdate();
		}

		SetAnim(1f);
		EndShow();
	}

	protected virtual IEnumerator AnimHide()
	{
		for (float time = 0; time < DURATION; time += Time.fixedDeltaTime)
		{
			SetAnim(1f - time / DURATION);
			yield return new WaitForFixedUpdate();
		}

		// Restored for the next show, the object is deactivated at once.
		SetAnim(1f);
		EndHide();
	}

	/// <summary>
	/// Ignored when a Hide came after the Show.
	/// </summary>
	protected virtual void EndShow()
	{
		if (State == eState.Showing)
			State = eState.Show;
	}

	/// <summary>
	/// Ignored when a Show came after the Hide, so a late animation does not close it again.
	/// </summary>
	protected virtual void EndHide()
	{
		if (State != eState.Hiding)
			return;

		State = eState.Hide;
		gameObject.SetActive(false);
	}

	private void SetAnim(float t)
	{
		if (canvasGroup != null)
			canvasGroup.alpha = t;
		else
			tm.localScale = Vector3.one * t;
	}
}
