using UnityEngine;

/// <summary>
/// Asks to share the game; the back button closes it.
/// </summary>
public class SharePopup : BasePopup
{
	public static SharePopup Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}
}
