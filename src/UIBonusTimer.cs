/*
 * Timer for a play bonus that takes 600 seconds. Awake hides it, and Show activates it and
 * restarts the timer unless it is already visible. Update draws the remaining time and the bar,
 * shows the hand once the bar is full, and shows a tip once past halfway. OnClick pays out only
 * after the full interval has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBonusTimer : MonoBehaviour
{
	#region Constants
	public const float INTERVAL = 600.0f;
	#endregion

	#region Public Fields
	public Slider barTimer;
	public Text txtTimer;
	public GameObject objHand;
	#endregion

	#region Private Fields
	float timeStart;
	bool showTip;
	#endregion

	#region Singleton
	public static UIBonusTimer Instance { get; private set; }
	#endregion

	#region Properties
	public bool Visible
	{
		get { return this.gameObject.activeInHierarchy; }
	}
	#endregion

	#region Unity Framework
	void Awake()
	{
		Instance = this;
		timeStart = Time.time;
		gameObject.SetActive(false);
		// Never reset by Show, so the halfway tip appears only once for the life of this
		// component.
		showTip = true;
	}
	
	void Update()
	{
		float remain = UIBonusTimer.INTERVAL - (Time.time - timeStart);
		long r = (long)remain;
		// No text at or below zero, one decimal place under one second (for example 0.4), and
		// otherwise minutes and two-digit seconds built from the whole seconds in r.
		this.txtTimer.text = remain <= 0.0f ? string.Empty : r == 0 ? string.Format("{0:0.0}", remain) :
			string.Format("{0}:{1:00}", TimeManager.GetMinute(r, false), TimeManager.GetSecond(r));
		this.barTimer.value = 1.0f - remain / UIBonusTimer.INTERVAL;
		if (!objHand.activeInHierarchy && barTimer.value == 1.0f)
		{
			objHand.SetActive(true);
		}

		if(showTip && barTimer.value > 0.5f)
		{
			UIMessage.Instance.ShowLocalizedText("time_bonus_desc", UIMessage.SHOW_TIME);
			showTip = false;
		}
	}
	#endregion

	#region Public Methods
	public void Show()
	{
		// Calling Show while the timer is already visible does not restart it.
		if (gameObject.activeInHierarchy)
		{
			return;
		}

		this.gameObject.SetActive(true);
		timeStart = Time.time;
		objHand.SetActive(false);
	}

	public void OnClick()
	{
		if (Time.time - timeStart > INTERVAL)
		{
			this.gameObject.SetActive(false);
			objHand.SetActive(false);

			for (int i = 0; i < 15; i++)
			{
				// Spawns 15 coins, and each UICoin adds one coin when it is collected.
				HeartPool.Instance.Spawn(typeof(UICoin));
			}

			AppData.SetTutorial((int)AppData.eTutorial.FirstPlayReward, true);
			UIMessage.Instance.ShowLocalizedText("time_bonus_after_message", UIMessage.SHOW_TIME);
			GamePanel.Instance.hands[7].SetActive(true);
		}
	}
	#endregion
}
