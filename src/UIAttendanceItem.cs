/*
 * One day cell in the 28-day attendance cycle. Init works out the cell's reward from its day
 * number and decides whether it can be claimed today by comparing AppData.BonusDays and
 * BonusLastDate with AttendancePopup.CurrentDate. It returns that flag. OnBtnAttendance grants the
 * reward, plays the check animation, records today's date and advances BonusDays modulo 28.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAttendanceItem : MonoBehaviour
{
	#region Public Fields
	public Image imgIcon;
	public Text txtDate;
	public Text txtCount;
	public Image imgClear;
	#endregion

	#region Private Fields
	Image imgBackground;
	Button btnAttendance;
	UITweenScale tweenScale;
	int date;
	int count;
	eReward reward;
	#endregion

	#region Enums
	enum eReward
	{
		Coin,
		Ticket,
		Diamond,
		Bikini,
	}
	#endregion

	#region Public Methods
	public bool Init(int date)
	{
		bool currentTab = false;

		this.imgBackground = GetComponent<Image>();
		this.btnAttendance = GetComponent<Button>();
		this.tweenScale = GetComponent<UITweenScale>();
		this.date = date;

		txtDate.text = date.ToString();
		// index is the count of completed weeks. A day divisible by 7 ends a week and gets a
		// special reward: day 7 gives 10 tickets, and day 28 gives a bikini, or 10 diamonds once
		// every bikini is owned.
		int index = date / 7;
		if(date % 7 == 0)
		{
			txtDate.color = Color.red;
			switch (index)
			{
				case 1:
					imgIcon.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "ticket");
					imgIcon.SetNativeSize();
					imgIcon.transform.localScale = Vector3.one * 0.35f;
					count = 10;
					txtCount.text = count.ToString();
					txtCount.color = Color.white;
					reward = eReward.Ticket;
					break;
				case 4:
					if (AppData.CheckBikiniAll())
					{
						imgIcon.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "gem_diamond");
						imgIcon.SetNativeSize();
						imgIcon.transform.localScale = Vector3.one * 0.8f;
						count = 10;
						txtCount.text = count.ToString();
						txtCount.color = Color.cyan;
						reward = eReward.Diamond;
					}
					else
					{
						imgIcon.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "trip_bikini");
						imgIcon.SetNativeSize();
						imgIcon.transform.localScale = Vector3.one * 0.6f;
						txtCount.text = "BIKINI";
						txtCount.fontSize = 28;
						txtCount.color = Color.yellow;
						reward = eReward.Bikini;
					}
					break;
				default:
					imgIcon.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "gem_diamond");
					imgIcon.SetNativeSize();
					imgIcon.transform.localScale = Vector3.one * 0.8f;
					// Other week ends give diamonds. Day 14 has index 2 and gives 2 * 4 - 5 = 3,
					// and day 21 gives 7.
					count = index * 4 - 5;
					txtCount.text = count.ToString();
					txtCount.color = Color.cyan;
					reward = eReward.Diamond;
					break;
			}
		}
		else
		{
			// Coin days give 2 * (date - index) - 1. Day 1 gives 2 * 1 - 1 = 1, and day 8, with
			// index 1, gives 2 * 7 - 1 = 13.
			count = 2 * (this.date - index) - 1;
			txtCount.text = count.ToString();
			reward = eReward.Coin;
		}

		// BonusDays counts the days already claimed. With BonusDays = 3 and no claim yet today,
		// only the cell for day 4 is claimable.
		currentTab = AppData.BonusLastDate < AttendancePopup.CurrentDate && AppData.BonusDays == this.date - 1;
		// Every day up to BonusDays shows the clear mark.
		imgClear.gameObject.SetActive(AppData.BonusDays > this.date - 1);
		btnAttendance.interactable = currentTab;
		tweenScale.enabled = currentTab;
		// The highlighted background marks either the claimable cell or the cell claimed earlier
		// today, because BonusDays then equals that cell's day.
		imgBackground.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", currentTab || (AppData.BonusLastDate == AttendancePopup.CurrentDate && AppData.BonusDays == this.date) ? "popup1_btn" : "popup1_btn2");

		return currentTab;
	}

	public void OnBtnAttendance()
	{
		// Guards against a second claim, since the popup's OK can also call this method.
		if (!btnAttendance.interactable)
		{
			return;
		}

		btnAttendance.interactable = false;
		tweenScale.enabled = false;
		transform.localScale = Vector3.one;

		StartCoroutine(AnimAttendance());

		string msg = string.Empty;
		switch (reward)
		{
			case eReward.Bikini:
				// The bikini reward leaves msg empty, so only the bikini message is shown. The
				// index is formatted into the name key, for example 3 becomes girl_03.
				int index = AppData.GetRandomBikini();
				UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("get_bikini"), GoogleDocsLocalization.Instance.Get(string.Format("girl_{0:00}", index))), UIMessage.SHOW_TIME);
				break;
			case eReward.Coin:
				msg = "noti_coin_reward";
				AppData.Coin += count;
				break;
			case eReward.Diamond:
				msg = "noti_gem_reward";
				AppData.Gem += count;
				break;
			case eReward.Ticket:
				msg = "noti_ticket_reward";
				AppData.Ticket += count;
				break;
		}

		if (msg.Length > 0)
		{
			UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get(msg), count), UIMessage.SHOW_TIME);
		}

		// Uses the same GetDate call as AttendancePopup.CurrentDate, so the next Init comparison
		// matches.
		AppData.BonusLastDate = TimeManager.GetDate(TimeManager.CurrentTime, true);
		// After day 28 is claimed, the count wraps to 0 and day 1 becomes claimable next.
		AppData.BonusDays = (AppData.BonusDays + 1) % 28;
	}
	#endregion

	#region Anim
	System.Collections.IEnumerator AnimAttendance()
	{
		float time = 0.0f;
		float duration = 0.3f;

		imgClear.gameObject.SetActive(true);
		imgClear.canvasRenderer.SetAlpha(0.0f);
		imgClear.CrossFadeAlpha(1.0f, duration, false);

		while (time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			// A sine ease-out moves the scale from 2 down to 1.5 over 0.3 seconds while the mark
			// fades in.
			float t = Mathf.Sin(time / duration * 0.5f * Mathf.PI);
			imgClear.transform.localScale = Vector3.one * Mathf.Lerp(2f, 1.5f, t);
		}
	}
	#endregion
}
