/*
 * Exit confirmation popup that shows a banner ad and reports show, cancel and confirm events to
 * several analytics services, each tagged with the player's level. Cancelling sends events, then
 * closes and hides the banner. Confirming ends the session, sends events, may schedule a local
 * notification, then quits.
 */
using UnityEngine;
using TapjoyUnity;

public class ExitPopup : BasePopup {

	public GameObject objTip;

	// static class reference
	public static ExitPopup Instance { get; private set; }

	/// <summary>
	/// Instance is set on Awake, so it refers to the most recently awakened popup.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		Instance = this;
	}

	public override void Show() {
		base.Show();

		// The tip shows only for Korean localization and is hidden otherwise.
		objTip.SetActive(GoogleDocsLocalization.Instance.IsKorean);

		AdMob.Instance.BannerPopup.Show();

		IgaworksManager.Retention("Exit", "Show");
		IgaworksManager.FirstTimeExperience("Exit", "Show");
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Exit", "Show", AppData.Level.ToString());
		Tapjoy.TrackEvent("Exit", "Show", string.Empty, string.Empty, "Level", AppData.Level, "Rebirth", AppData.Rebirth, "PlayTime", UserDataManager.PlayTime);
	}

	protected override void Close() {

		IgaworksManager.Retention("Exit", "Cancel");
		IgaworksManager.FirstTimeExperience("Exit", "Cancel");
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Exit", "Cancel", AppData.Level.ToString());
		Tapjoy.TrackEvent("Exit", "Cancel", string.Empty, string.Empty, "Level", AppData.Level, "Rebirth", AppData.Rebirth, "PlayTime", UserDataManager.PlayTime);

		base.Close();

		// The banner is hidden only after the base close runs.
		AdMob.Instance.BannerPopup.Hide();
	}

	public override void OnBtnOK() {

		IgaworksUnityPluginAOS.Common.endSession();
		IgaworksManager.Retention("Exit", "Ok");
		IgaworksManager.FirstTimeExperience("Exit", "Ok");
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Exit", "Ok", AppData.Level.ToString());
		Tapjoy.TrackEvent("Exit", "Ok", string.Empty, string.Empty, "Level", AppData.Level, "Rebirth", AppData.Rebirth, "PlayTime", UserDataManager.PlayTime);

		base.OnBtnOK();

		// The reminder is scheduled only when push messages are enabled, and before the app quits.
		if (AppData.PushMessage) {
			SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(GoogleDocsLocalization.Instance.Get("title"),
				GoogleDocsLocalization.Instance.Get("local_push"), 5);
		}

		Application.Quit();
	}
}
