using UnityEngine;

/// <summary>
/// Intro story: each talk row types out its line "intro_talk_NN" in turn; after the last one the
/// start button shows.
/// </summary>
public class IntroPanel : BasePanel
{
	public static IntroPanel Instance { get; private set; }

	// Internal
	public UIIntroTalkItem[] talks;
	public GameObject btnStart;

	private int current;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();

		foreach (UIIntroTalkItem talk in talks)
			talk.gameObject.SetActive(false);
		btnStart.SetActive(false);

		current = 0;
		Talk();
	}

	/// <summary>
	/// Called by a talk row when its line is typed out.
	/// </summary>
	public void OnTalkEnd()
	{
		current++;
		if (current < talks.Length)
			Talk();
		else
			btnStart.SetActive(true);
	}

	private void Talk()
	{
		talks[current].gameObject.SetActive(true);
		talks[current].Talk(GoogleDocsLocalization.Instance.Get(string.Format("intro_talk_{0:00}", current)));
	}
}
