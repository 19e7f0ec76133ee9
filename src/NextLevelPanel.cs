using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level-up banner; it closes by itself, then grants the real girls whose level goal was reached.
/// </summary>
public class NextLevelPanel : BasePanel
{
	private const float SHOW_TIME = 2f;
	private const int StartRealGirlIndex = 20;

	/// <summary>
	/// Shown levels that unlock album girls: the i-th value unlocks the girl at index 20 + i.
	/// </summary>
	public static int[] RealGirl = new int[] { 10, 50, 100, 200, 500, 1000 };

	public static NextLevelPanel Instance { get; private set; }

	// Internal
	public Text txtLevel;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();
		txtLevel.text = string.Format("Lv.{0}", AppData.Level + 1);
	}

	protected override void EndShow()
	{
		base.EndShow();
		if (State == eState.Show)
			StartCoroutine(AnimWait());
	}

	private IEnumerator AnimWait()
	{
		yield return new WaitForSeconds(SHOW_TIME);
		Hide();
	}

	protected override void EndHide()
	{
		base.EndHide();
		if (State != eState.Hide)
			return;

		// The album check keeps a girl from being granted again after a rebirth.
		for (int i = 0; i < RealGirl.Length; i++)
		{
			if (AppData.RealAlbum[StartRealGirlIndex + i] == 0 && AppData.Level + 1 >= RealGirl[i])
			{
				AppData.RealAlbum[StartRealGirlIndex + i] = 1;
				AppData.RealLevel[StartRealGirlIndex + i] = 1;
				RealGirlPanel.Instance.Show(GirlManager.Instance.GetRealGirl(StartRealGirlIndex + i).Index);
			}
		}
	}
}
