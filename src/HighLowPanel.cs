/*
 * Runs a high-or-low dice guessing round for the selected girl. Show resets the round, AnimShow
 * fades to the trip scene, and AnimHeart brings in the heart and reveals the choice buttons.
 * OnBtnChoice drives AnimChoice, which rolls a three-dice total and counts consecutive correct
 * guesses in successCount. After four in a row it opens the reward panel and marks the girl
 * cleared (state 2). After any other roll btnFailed is shown: its ad, coin and ticket handlers
 * replay through AnimRestart and AnimHeart, and OnBtnBack opens the reward panel at the current
 * rate; OnBtnReward banks Reward into AppData.DatePoint and AnimHide restores the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HighLowPanel : BasePanel
{

    public const int BONUS_COIN_PRICE = 5;
    public const int BONUS_TICKET_PRICE = 1;
    /// <summary>
    /// Number of ticket retries allowed per visit; ticketCount counts down from it and the labels
    /// show used/allowed.
    /// </summary>
    private const int TRY_TICKET = 9;
    /// <summary>
    /// Full length of the bikini event in the units AppData.EventBikiniTime counts down, one per
    /// timer tick; barEventTimer shows the remaining share of it.
    /// </summary>
    public const int EVENT_INTERVAL = 6000;

    public static HighLowPanel Instance { get; private set; }

    // =====================================
    // Game Data
    // =====================================

    private static int[] UPGRADE_PRICE = new int[] { 100, 200, 400, 800, 1600, 3200, 6400, 12800, 25600, 51200, 102400 };

    /// <summary>
    /// Coin cost of the next upgrade, indexed by the current AppData.HighLowUpgrade level, so level
    /// 3 costs 800. OnBtnUpgrade returns before reading it once the level is 10.
    /// </summary>
    private static int UpgradePrice
    {
        get { return UPGRADE_PRICE[AppData.HighLowUpgrade]; }
    }

    /// <summary>
    /// Starting rate chosen by AppData.Level + 1: below 50 gives 0.03, 50 to 59 gives 0.04, and 60
    /// or more gives 0.05. So Level 49 already yields 0.04.
    /// </summary>
    private double BonusRateBase
    {
        get
        {
            float result = 0;
            if (AppData.Level + 1 < 50)
            {
                result = 0.03f;
            }
            else if (AppData.Level + 1 < 60)
            {
                result = 0.04f;
            }
            else
            {
                result = 0.05f;
            }

            return result;
        }
    }

    /// <summary>
    /// Rate the next correct guess would lock in, since each success adds 0.01; with base 0.03 and
    /// successCount 2 it is 0.05.
    /// </summary>
    private double BonusRate
    {
        get { return BonusRateBase + 0.01f * successCount; }
    }

    /// <summary>
    /// Rate already earned at the current successCount, one step behind BonusRate. With no success
    /// it is a flat 0.01 at any level; with base 0.03, successCount 1 gives 0.03 and 4 gives 0.06.
    /// </summary>
    private double BonusRatePrev
    {
        get
        {
            if (successCount == 0)
            {
                return 0.01f;
            }

            return BonusRateBase + 0.01f * (successCount - 1);
        }
    }

    /// <summary>
    /// Love points paid by OnBtnReward: bonusPoint times the earned rate, plus 0.01 when the ad
    /// bonus was watched. bonusPoint 1000 at successCount 4 with base 0.03 pays 60, or 70 with the
    /// ad.
    /// </summary>
    private double Reward
    {
        get { return bonusPoint * (BonusRatePrev + ((watchAdBonus) ? 0.01f : 0)); }
    }

    // =====================================
    // UI
    // =====================================

    // start
    public GameObject body;
    public Image imgFade;
    public Text txtTalk;
    public GameObject btnFailed;
    public Text txtAds;
    public Button btnAds;
    public Button btnTicket;
    public SpriteRenderer fadeOut;
    public SpriteRenderer light;
    public GameObject btnBikini;
    public Text txtBikini;
    public Text txtTicketCount;

    /// <summary>
    /// Whether the cleared girl is currently shown with Appear(true); toggled by OnBtnBikini and
    /// reset on every Show.
    /// </summary>
    private bool isBikini;
    /// <summary>
    /// Clear state of the selected girl, read in Show. 2 means cleared, which unlocks the bikini
    /// toggle and replay by ticket; purchase, the girl-30 timer or four successes move it to 2.
    /// </summary>
    private int girlClear;

    // trip
    public Text txtInfo;
    public Image imgHeart;
    public Image[] imgHeartDice;
    public Text txtHeartResult;
    public CanvasGroup groupChoice;
    public CanvasGroup groupDice;
    public Image[] imgDice;

    /// <summary>
    /// Total of the three dice for the current roll, 3 to 18; 11 and above counts as high.
    /// </summary>
    private int diceResult;
    public Text[] txtButton;
    public Text txtTicket;

    /// <summary>
    /// Ad retries left this visit: 1 when an ad is ready at Show, otherwise 0.
    /// </summary>
    private int adsCount;
    /// <summary>
    /// Ticket retries left this visit, counting down from TRY_TICKET.
    /// </summary>
    private int ticketCount;

    // reward
    public GameObject panelReward;
    public Text txtReward;
    public Button btnAdBonus;
    public Text txtAdBonus;
    /// <summary>
    /// Set once the reward-panel ad finishes; adds 0.01 to the Reward rate.
    /// </summary>
    private bool watchAdBonus;

    // upgrade
    public Text txtLevel;
    public UIGauge gaugeUpgrade;
    public GameObject imgNew;
    public GameObject btnPlay;

    // event
    public GameObject btnEvent;
    public UnityEngine.UI.Slider barEventTimer;
    public UnityEngine.UI.Text txtEventTimer;

    /// <summary>
    /// Consecutive correct guesses in the current run; reset to 0 by a miss and by Show, and the
    /// run ends at 4.
    /// </summary>
    private int successCount;
    /// <summary>
    /// Base amount that the rates multiply, copied from DataManager.Girl.Bonus on Show.
    /// </summary>
    private double bonusPoint;
    /// <summary>
    /// Makes OnBtnChoice ignore taps while AnimHeart fades the choices in and while AnimChoice
    /// runs.
    /// </summary>
    private bool animChoice;
    /// <summary>
    /// Stops a second AnimRestart from starting while one is still fading out.
    /// </summary>
    private bool animRestart;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        // Purchase callback. The all-bikini bundle id must be tested first because it also
        // contains the per-girl prefix, and its leftover suffix would make int.Parse throw.
        // Per-girl ids carry the two-digit index built in OnBtnBikini, so "thekingoflove_bikini07"
        // clears girl 7.
        BillingManager.Instance.onPurchased += delegate(string item) {
            if (item == "thekingoflove_bikini_gem_99")
            {
                AppData.SetBikiniAll();
                AppData.Premium = true;
                AppData.Gem += 99;
                btnEvent.SetActive(false);
                AppData.EventBikiniTime = 0;
                // Only updates the label if the current girl was not already cleared; the bundle
                // itself unlocks every girl.
                if (girlClear != 2)
                {
                    txtBikini.text = "ON";
                    girlClear = 2;
                }
            }
            else if (item.Contains("thekingoflove_bikini"))
            {
                AppData.SetGirlClear(int.Parse(item.Replace("thekingoflove_bikini", string.Empty)), 2);
                txtBikini.text = "ON";
                girlClear = 2;

                // Lets ProposalPanel pick up the new clear state.
                ProposalPanel.Instance.UpdateInfo();
            }
        };

        // Keeps the ticket label in step with every change to the stored ticket count, including
        // spends made in this panel.
        UserDataManager.AddValueChangedHandler("key_ticket", delegate(object value) {
            txtTicket.text = value.ToString();
        });

        txtTicket.text = AppData.Ticket.ToString();

        btnEvent.SetActive(AppData.EventBikiniTime > 0);

        // Runs on each TimeManager tick. For girl 30 in state 1 it shows the time left until
        // AppData.UpdatePlayTime151026 reaches UINewGirlTimer.INTERVAL, and clears her once
        // nothing is left.
        TimeManager.Instance.AddTimerHandler(delegate(long time)
        {
            if (UserDataManager.SelectedGirl == 30 && girlClear == 1)
            {
                long point = UINewGirlTimer.INTERVAL - AppData.UpdatePlayTime151026;
                if (point <= 0)
                {
                    AppData.SetGirlClear(30, 2);
                    txtBikini.text = "ON";
                    girlClear = 2;
                }
                else
                {
                    txtBikini.text = string.Format("{0}:{1:00}", TimeManager.GetMinute(point, true), TimeManager.GetSecond(point));
                }
            }
            // The event counts down on every tick, whether or not the panel is open.
            AppData.EventBikiniTime--;

            long t = AppData.EventBikiniTime;
            if (t <= 0)
            {
                btnEvent.SetActive(false);
            }
            else
            {
                txtEventTimer.text = string.Format("{0}:{1:00}", TimeManager.GetMinute(t, true), TimeManager.GetSecond(t));
                // Remaining share of the event: 3000 of 6000 left fills the bar halfway.
                barEventTimer.value = t / (float)EVENT_INTERVAL;
            }
        });
    }

    public override void Show()
    {
        // Cancels coroutines left from an earlier visit, such as AnimHeart or AnimChoice, so they
        // cannot change the UI that is reset below.
        StopAllCoroutines();
        base.Show();

        // Hides the event offer once every bikini is owned, even if time remains.
        btnEvent.SetActive(!AppData.CheckBikiniAll() && AppData.EventBikiniTime > 0);

        successCount = 0;
        btnFailed.SetActive(false);
        body.SetActive(false);
        girlClear = AppData.GetGirlClear(UserDataManager.SelectedGirl);
        bonusPoint = DataManager.Girl.Bonus;

        groupDice.alpha = 0;
        txtHeartResult.text = string.Empty;
        imgHeart.color = new Color(1, 1, 1, 0);
        groupChoice.alpha = 0;
        groupChoice.gameObject.SetActive(false);
        panelReward.SetActive(false);
        // Replay by ticket is offered only to a girl who is already cleared; others start rolling
        // straight from AnimShow.
        btnPlay.SetActive(girlClear == 2);

        // watch ad button
        if (AdsManager.Instance.IsAvailable())
        {
            // Allows one ad retry per visit when an ad is ready; otherwise the ticket retry button
            // takes its place.
            adsCount = 1;
            btnAds.interactable = true;
            txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads");
            btnAds.gameObject.SetActive(true);
            btnTicket.gameObject.SetActive(false);
        }
        else
        {
            adsCount = 0;
            btnAds.interactable = false;
            txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads_end");
            btnAds.gameObject.SetActive(false);
            btnTicket.gameObject.SetActive(true);
        }

        // bikini button
        isBikini = false;
        // Uncleared girls show the store price of their two-digit product id, so girl 5 asks for
        // "thekingoflove_bikini05".
        txtBikini.text = (girlClear != 2) ? BillingManager.Instance.Price(string.Format("thekingoflove_bikini{0:00}", UserDataManager.SelectedGirl)) : "ON";

        // start
        AppData.AddGirlTrip(UserDataManager.SelectedGirl);

        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent(
            "Trip",
            "Yes",
            UserDataManager.SelectedGirl + "", UserDataManager.PlayTime,
            "Bikini", girlClear.ToString()
        );

        // Shows the game description only the first time, tracked by tutorial flag 12.
        if (!AppData.GetTutorial(12))
        {
            UIMessage.Instance.ShowLocalizedText("romance_puzzle_desc", 4f);
            AppData.SetTutorial(12, true);
        }

        // Adpopcorn Retention, First Time Experience
        IgaworksManager.Retention("Trip", "Show");
        IgaworksManager.FirstTimeExperience("Trip", "Show");

        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Show", AppData.Level + "");

        TapjoyUnity.Tapjoy.TrackEvent("Trip", "Show", UserDataManager.SelectedGirl + "", girlClear + "", "Level", AppData.Level, "Rebirth", AppData.Rebirth);

        // Hides the banner for the whole visit; AnimHide shows it again at the end.
        AdsManager.Instance.HideBottom();
        // Cleared girls see the clear text with a fixed count of 4. Others see the earned and next
        // amounts: bonusPoint 1000 with base 0.03 shows 10 and 30.
        if (girlClear == 2)
        {
            txtInfo.text = string.Format(GoogleDocsLocalization.Instance.Get("trip_clear"), 4);
        }
        else
        {
            txtInfo.text = string.Format(GoogleDocsLocalization.Instance.Get("trip_reward_point_first"),
                Utils.ToMetricPrefixString(bonusPoint * BonusRatePrev),
                Utils.ToMetricPrefixString(bonusPoint * BonusRate));

            UIMessage.Instance.ShowLocalizedText("trip_start_message", UIMessage.SHOW_TIME);
        }

        gaugeUpgrade.Gauge = AppData.HighLowUpgrade;
        // The new badge on the upgrade button stays until OnBtnUpgrade sets tutorial flag 19.
        imgNew.SetActive(!AppData.GetTutorial(19));

        btnTicket.interactable = true;
        // Each visit restores the full ticket retry allowance.
        ticketCount = TRY_TICKET;
        txtTicketCount.text = string.Format("0/{0}", TRY_TICKET);
    }

    /// <summary>
    /// Fades a white overlay in over 0.5 s, eased by sin(t/duration·π/2), so alpha is about 0.71 at
    /// 0.25 s. While the screen is covered it swaps the main girl, background and GamePanel for the
    /// trip view, then fades the overlay back out.
    /// </summary>
    protected override IEnumerator AnimShow()
    {
        Color color = Color.white;
        color.a = 0;
        imgFade.gameObject.SetActive(true);

        const float duration = 0.5f;

        float time = 0;
        while (time < duration)
        {
            imgFade.color = color;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            color.a = Mathf.Lerp(0, 1, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
        }

        GirlManager.Instance.Current.gameObject.SetActive(false);
        GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).Appear(false);
        BackgroundManager.Instance.ChangeTrip();
        body.SetActive(true);
        GamePanel.Instance.Hide();

        time = 0;
        while (time < duration)
        {
            imgFade.color = color;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            color.a = Mathf.Lerp(1, 0, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
        }

        imgFade.color = Color.clear;
        imgFade.gameObject.SetActive(false);

        // Uncleared girls start rolling at once; cleared girls wait for OnBtnPlay.
        if (girlClear != 2) {
            StartCoroutine(AnimHeart());
        }
        EndShow();

        txtTalk.text = GoogleDocsLocalization.Instance.Get("trip_start");
    }

    /// <summary>
    /// Random start heights for the three small heart dice; AnimHeart drops them from here to y 10
    /// and AnimChoice lifts them back.
    /// </summary>
    private float[] diceY = new float[3];

    /// <summary>
    /// Prepares a new roll. It resets the heart and gives each decorative die a random face, a
    /// tilt, and a random height, spaced 25 units apart. It fades them in, holds 0.5 s, then drops
    /// the dice while fading them out, and finally shakes the heart while the choice buttons fade
    /// in.
    /// </summary>
    private IEnumerator AnimHeart()
    {
        Color color = new Color(1, 1, 1, 0);
        imgHeart.rectTransform.anchoredPosition = Vector2.zero;
        imgHeart.transform.eulerAngles = Vector3.zero;
        imgHeart.color = color;
        for (int i = 0; i < 3; i++)
        {
            diceY[i] = Random.Range(100f, 150f);
            imgHeartDice[i].color = color;
            imgHeartDice[i].transform.eulerAngles = new Vector3(0, 0, Random.Range(-30f, 30f));
            imgHeartDice[i].rectTransform.anchoredPosition = new Vector2(25 * (i - 1), diceY[i]);
            imgHeartDice[i].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("dice_{0}", Random.Range(1, 7)));
        }

        float time = 0;
        const float duration = 0.5f;

        while (time < duration)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

            color.a = time / duration;
            imgHeart.color = color;
            for (int i = 0; i < 3; i++)
            {
                imgHeartDice[i].color = color;
            }
        }

        yield return new WaitForSeconds(0.5f);

        time = 0;
        while (time < duration)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

            color.a = 1 - (time / duration);

            for (int i = 0; i < 3; i++)
            {
                Vector2 pos = imgHeartDice[i].rectTransform.anchoredPosition;
                pos.y = Mathf.Lerp(diceY[i], 10, time / duration);
                imgHeartDice[i].rectTransform.anchoredPosition = pos;
                imgHeartDice[i].color = color;
            }
        }

        // Set before the choice group appears so that a tap during its fade-in is ignored by
        // OnBtnChoice.
        animChoice = true;
        time = 0;
        groupChoice.gameObject.SetActive(true);
        while (time < duration)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            imgHeart.transform.eulerAngles = new Vector3(0, 0, Random.Range(-15f, 15f));
            groupChoice.alpha = time / duration;
        }
        imgHeart.transform.eulerAngles = Vector3.zero;
        animChoice = false;
    }

    /// <summary>
    /// Mirrors AnimShow. While the overlay is opaque it removes the trip girl, brings back the main
    /// girl and background, shows GamePanel and saves at once; then it fades out and restores the
    /// bottom banner.
    /// </summary>
    protected override IEnumerator AnimHide()
    {
        Color color = Color.white;
        color.a = 0;
        imgFade.gameObject.SetActive(true);

        const float duration = 0.5f;

        float time = 0;
        while (time < duration)
        {
            imgFade.color = color;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            color.a = Mathf.Lerp(0, 1, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
        }

        GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).gameObject.SetActive(false);
        GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).Disappear();
        
        // If the main girl is the trip girl, she is brought back with Appear(false) after the
        // Disappear above; otherwise the main girl hidden in AnimShow is reactivated.
        if (GirlManager.Instance.Current.Index == UserDataManager.SelectedGirl)
        {
            GirlManager.Instance.Current.Appear(false);
        }
        else
        {
            GirlManager.Instance.Current.gameObject.SetActive(true);
        }

        BackgroundManager.Instance.Restore();
        body.SetActive(false);
        GamePanel.Instance.Show();
        CloudSaveManager.Instance.Save(0f);

        time = 0;
        while (time < duration)
        {
            imgFade.color = color;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            color.a = Mathf.Lerp(1, 0, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
        }

        imgFade.color = Color.clear;
        imgFade.gameObject.SetActive(false);
        EndHide();
        AdsManager.Instance.ShowBottom();
    }

    /// <summary>
    /// Index 0 guesses low (10 or less) and index 1 guesses high (11 or more). Taps are dropped
    /// while an animation holds animChoice.
    /// </summary>
    public void OnBtnChoice(int index)
    {
        if (animChoice)
        {
            return;
        }

        StartCoroutine(AnimChoice(index));
    }

    /// <summary>
    /// Hides the choices and flips the heart, then decides the outcome. It draws a matching total,
    /// shows it as three dice, and updates successCount, the texts and the next buttons.
    /// </summary>
    private IEnumerator AnimChoice(int index)
    {
        animChoice = true;
        Color color = Color.white;
        Vector2 pos = imgHeart.rectTransform.anchoredPosition;
        Vector3 angle = Vector3.zero;

        float time = 0;
        float duration = DURATION;

        while (time < duration)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

            groupChoice.alpha = 1 - time / duration;
            pos.y = Mathf.Lerp(0, 100, time / duration);
            imgHeart.rectTransform.anchoredPosition = pos;
        }

        groupChoice.gameObject.SetActive(false);

        SoundManager.Instance.Play("dice");
        time = 0;
        while (time < duration)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

            angle.z = Mathf.Lerp(0, 180, time / duration);
            imgHeart.transform.eulerAngles = angle;
        }



        time = 0;
        duration = 0.4f;

        while (time < duration)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

            color.a = Mathf.Sin(time / duration * Mathf.PI);
            for (int i = 0; i < 3; i++)
            {
                pos = imgHeartDice[i].rectTransform.anchoredPosition;
                pos.y = Mathf.Lerp(10, diceY[i], time / duration);
                imgHeartDice[i].rectTransform.anchoredPosition = pos;
                imgHeartDice[i].color = color;
            }
        }

        diceResult = 0;

        // difficulty
        float p = 0.3f;
        // Base win chance falls with each success: 0.6, 0.5, 0.4, then 0.3 for the fourth roll.
        switch (successCount)
        {
            case 0: p = 0.6f; break;
            case 1: p = 0.5f; break;
            case 2: p = 0.4f; break;
            case 3: p = 0.3f; break;
        }

        // Each upgrade level closes a tenth of the gap to certainty. At successCount 1 and upgrade
        // 3 the threshold is 0.5 + 3 × 0.5 × 0.1 = 0.65; at level 10 it reaches 1.
        bool win = Random.value < p + AppData.HighLowUpgrade * (1 - p) * 0.1f;

        // Maps the outcome onto a total, with Random.Range excluding its upper bound. A win on
        // high or a loss on low draws 11 to 18, otherwise 3 to 10, so the check below succeeds
        // exactly when win is true.
        if (
            (index == 1 && win) ||
            (index == 0 && !win)
            )
        {
            diceResult = Random.Range(11, 19);
        }
        else
        {
            diceResult = Random.Range(3, 11);
        }

        // Splits the total into three faces, each bounded so that the dice still to come, at 1 to
        // 6 each, can make up the rest. For 17 the first die is 5 or 6; picking 5 leaves 12, which
        // forces 6 and 6.
        int result = diceResult;
        for (int i = 0; i < 3; i++)
        {
            int d = Random.Range(
                Mathf.Max(0 + 1, result - (2 - i) * 6),
                Mathf.Min(5 + 1, result - (2 - i)) + 1
            );
            imgDice[i].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("dice_{0}", d));
            result -= d;
        }

        time = 0;
        duration = 0.5f;
        while (time < duration)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

            groupDice.alpha = time / duration;
        }

        txtHeartResult.text = diceResult + "";

        // A correct guess extends the run. The fourth in a row shows the clear text; earlier ones
        // show the earned and next amounts, with a different text before the last roll.
        if ((index == 0 && diceResult <= 10) ||
            (index == 1 && diceResult >= 11))
        {
            successCount++;

            if(successCount == 4)
            {
                txtInfo.text = string.Format(
                    GoogleDocsLocalization.Instance.Get("trip_clear"),
                    successCount
                );
            }
            else
            {
                txtInfo.text = string.Format(
                    GoogleDocsLocalization.Instance.Get(successCount == 3 ? "trip_reward_point_last" : "trip_reward_point"),
                    Utils.ToMetricPrefixString(bonusPoint * BonusRatePrev),
                    Utils.ToMetricPrefixString(bonusPoint * BonusRate)
                );
            }

            UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get(successCount == 1 ? "trip_success" : "trip_success_cont"), successCount), UIMessage.SHOW_TIME);
        }
        else
        {
            // A miss wipes the run, so BonusRatePrev falls back to 0.01.
            successCount = 0;
            txtInfo.text = string.Format(GoogleDocsLocalization.Instance.Get("trip_reward_point_first"),
                Utils.ToMetricPrefixString(bonusPoint * BonusRatePrev),
                Utils.ToMetricPrefixString(bonusPoint * BonusRate));

            UIMessage.Instance.ShowLocalizedText("trip_failed", UIMessage.SHOW_TIME);
        }

        // Four successes end the run: the reward panel opens with the earned Reward, and the girl
        // is stored as cleared, which turns the bikini toggle on.
        if (successCount == 4)
        {
            // The ad bonus starts off again, as in OnBtnBack.
            watchAdBonus = false;
            btnAdBonus.interactable = AdsManager.Instance.IsAvailable();
            txtReward.text = string.Format("LOVE POINT\n{0}\n", Utils.ToMetricPrefixString(Reward));
            txtAdBonus.text = string.Format(GoogleDocsLocalization.Instance.Get("romance_ad_bonus"), Utils.ToMetricPrefixString(bonusPoint * 0.01f));
            panelReward.SetActive(true);
            AppData.SetGirlClear(UserDataManager.SelectedGirl, 2);
            txtBikini.text = "ON";
            girlClear = 2;

            ProposalPanel.Instance.UpdateInfo();
        }
        else
        {
            // Otherwise btnFailed offers the next step. Labels switch to their continue versions
            // after a success, and the ticket label shows used/allowed retries.
            txtButton[0].text = GoogleDocsLocalization.Instance.Get((successCount == 0) ? "romance_button_ads" : "romance_button_ads_cont");
            txtButton[1].text = GoogleDocsLocalization.Instance.Get((successCount == 0) ? "romance_button_coin" : "romance_button_coin_cont");
            txtButton[2].text = GoogleDocsLocalization.Instance.Get((successCount == 0) ? "reward_giveup_failed" : "reward_giveup");
            txtButton[3].text = string.Format(GoogleDocsLocalization.Instance.Get((successCount == 0) ? "romance_button_ticket" : "romance_button_ticket_cont"), TRY_TICKET - ticketCount, TRY_TICKET);

            btnFailed.SetActive(true);
        }

        animChoice = false;
    }

    /// <summary>
    /// Fades out the dice result and the heart, then starts AnimHeart for the next roll.
    /// successCount is left untouched, so a retry after a success keeps the run going.
    /// </summary>
    private IEnumerator AnimRestart()
    {
        if (animRestart)
        {
            yield break;
        }

        animRestart = true;
        btnFailed.SetActive(false);
        float time = 0;
        float duration = 0.5f;
        while (time < duration)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

            groupDice.alpha = 1 - time / duration;
        }

        Color color = new Color(1, 1, 1, 0);
        txtHeartResult.text = string.Empty;

        time = 0;
        while (time < duration)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;

            color.a = 1 - time / duration;
            imgHeart.color = color;
        }

        animRestart = false;
        StartCoroutine(AnimHeart());
    }

    /// <summary>
    /// After confirmation it spends the ad retry and swaps the ad button for the ticket button.
    /// When the ad finishes it restarts the roll, keeping the button disabled if ads have run out
    /// by then.
    /// </summary>
    public void OnBtnAd()
    {
        CommonPopup.Instance.SetButtons(CommonPopup.eButtonStyle.YesNo).SetTitle("BONUS").SetMessage(GoogleDocsLocalization.Instance.Get("romance_popup_bonus")).SetOKHandler(delegate {
            IgaworksManager.Retention("Trip", "Ads");
            IgaworksManager.FirstTimeExperience("Trip", "Ads");
            SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Ads", AppData.Level + "");
            TapjoyUnity.Tapjoy.TrackEvent("Trip", "Ads", adsCount + "", successCount + "", "Level", AppData.Level, "Rebirth", AppData.Rebirth);
            

            // Starting from 1, a single use reaches 0 and disables the button.
            if ((--adsCount) == 0)
            {
                txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads_end");
                btnAds.interactable = false;
            }

            btnFailed.SetActive(false);
            btnAds.gameObject.SetActive(false);
            btnTicket.gameObject.SetActive(true);

            AdsManager.Instance.Show(delegate
            {
                if (!AdsManager.Instance.IsAvailable())
                {
                    adsCount = 0;
                    btnAds.interactable = false;
                    txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads_end");
                }
                StartCoroutine(AnimRestart());
            });
        }).Show();
    }

    /// <summary>
    /// Coin retry: with fewer than BONUS_COIN_PRICE coins it opens the shop instead; otherwise it
    /// charges 5 coins and restarts the roll.
    /// </summary>
    public void OnBtnCoin()
    {
        if (AppData.Coin < BONUS_COIN_PRICE)
        {
            UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"), UIMessage.SHOW_TIME);
            ShopPanel.Instance.Show();
            return;
        }

        AppData.Coin -= BONUS_COIN_PRICE;

        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent(
            "Trip",
            "Coin",
            UserDataManager.SelectedGirl + "", UserDataManager.PlayTime,
            "Bikini", girlClear.ToString()
        );

        StartCoroutine(AnimRestart());
    }

    /// <summary>
    /// Pays Reward once; the state check ignores taps after Hide has begun.
    /// </summary>
    public void OnBtnReward()
    {
        if (State != eState.Show)
        {
            return;
        }

        AppData.DatePoint += Reward;
        Hide();
    }

    /// <summary>
    /// For a cleared girl it toggles her bikini look, with the label reading OFF while it is shown.
    /// For others it starts the purchase of "thekingoflove_bikini" plus her two-digit index,
    /// completed in the Start callback. Girl 30 only gets a message here and unlocks through the
    /// Start timer.
    /// </summary>
    public void OnBtnBikini()
    {
        // Ad popcorn Retention. First Time Experience
        IgaworksManager.Retention("Trip", "Bikini");
        IgaworksManager.FirstTimeExperience("Trip", "Bikini");

        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Bikini", AppData.Level + "");

        if (girlClear == 2)
        {
            isBikini = !isBikini;
            txtBikini.text = isBikini ? "OFF" : "ON";
            GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).Appear(isBikini);

            TapjoyUnity.Tapjoy.TrackEvent("Trip", "Bikini", UserDataManager.SelectedGirl + "", txtBikini.text, "Level", AppData.Level, "Rebirth", AppData.Rebirth);

        }
        else
        {
            if (UserDataManager.SelectedGirl != 30)
            {
                TapjoyUnity.Tapjoy.TrackEvent("Trip", "Bikini", UserDataManager.SelectedGirl + "", "Buy", "Level", AppData.Level, "Rebirth", AppData.Rebirth);

                BillingManager.Instance.Purchase(string.Format("thekingoflove_bikini{0:00}", UserDataManager.SelectedGirl));
            }
            else
            {
                if (UserDataManager.SelectedGirl == 30)
                {
                    UIMessage.Instance.ShowLocalizedText("message_69mins_bonus", UIMessage.SHOW_TIME);
                }
            }
        }
    }

    /// <summary>
    /// Gives up and opens the reward panel at the current earned rate. After a miss successCount is
    /// 0, so bonusPoint 1000 pays 10, or 20 with the ad bonus.
    /// </summary>
    public void OnBtnBack()
    {
        watchAdBonus = false;
        txtReward.text = string.Format("LOVE POINT\n{0}\n", Utils.ToMetricPrefixString(Reward));
        panelReward.SetActive(true);

        if (!AdsManager.Instance.IsAvailable())
        {
            btnAdBonus.interactable = false;
            txtAdBonus.text = GoogleDocsLocalization.Instance.Get("romance_button_ads_end");
        }
        else
        {
            btnAdBonus.interactable = true;
            txtAdBonus.text = string.Format(GoogleDocsLocalization.Instance.Get("romance_ad_bonus"), Utils.ToMetricPrefixString(bonusPoint * 0.01f));
        }

        btnFailed.SetActive(false);
    }

    /// <summary>
    /// Clears the new badge, then offers the next upgrade up to level 10. The price is read again
    /// on confirm, and each level raises every later win chance in AnimChoice.
    /// </summary>
    public void OnBtnUpgrade()
    {
        AppData.SetTutorial(19, true);
        imgNew.SetActive(false);
        if (AppData.HighLowUpgrade >= 10)
        {
            return;
        }

        CommonPopup.Instance.SetTitle("UPGRADE").SetMessage(string.Format(GoogleDocsLocalization.Instance.Get("trip_upgrade_desc"), UpgradePrice)).SetOKHandler(delegate
            {
                if (AppData.Coin < UpgradePrice)
                {
                    UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"), UIMessage.SHOW_TIME);
                    ShopPanel.Instance.Show();
                    return;
                }

                AppData.Coin -= UpgradePrice;
                AppData.HighLowUpgrade++;
                gaugeUpgrade.Gauge = AppData.HighLowUpgrade;
                UIMessage.Instance.ShowLocalizedText("bought", UIMessage.SHOW_TIME);

                // Ad popcorn Retention, first time experience
                IgaworksManager.Retention("Trip", "Upgrade");
                IgaworksManager.FirstTimeExperience("Trip", "Upgrade");

                // Google Analytics
                SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Upgrade", AppData.HighLowUpgrade + "");

                // TapJoy
                TapjoyUnity.Tapjoy.TrackEvent("Trip", "Upgrade", UserDataManager.SelectedGirl + "", AppData.HighLowUpgrade + "", "Level", AppData.Level, "Rebirth", AppData.Rebirth); 

            }).Show();
    }

    /// <summary>
    /// Lets a cleared girl play again for one ticket: starts AnimHeart directly, hides the play
    /// button and shows the amounts for successCount 0.
    /// </summary>
    public void OnBtnPlay()
    {
        if (AppData.Ticket > 0)
        {
            AppData.Ticket--;
            StartCoroutine(AnimHeart());
            btnPlay.SetActive(false);

            txtInfo.text = string.Format(GoogleDocsLocalization.Instance.Get("trip_reward_point_first"),
                Utils.ToMetricPrefixString(bonusPoint * BonusRatePrev),
                Utils.ToMetricPrefixString(bonusPoint * BonusRate));
        }
        else
        {
            UIMessage.Instance.ShowLocalizedText("not_enough_ticket", UIMessage.SHOW_TIME);
        }
    }

    /// <summary>
    /// Disables the button at once so it cannot be pressed again during the ad. When the ad
    /// completes, Reward gains 0.01 of bonusPoint and its text is refreshed.
    /// </summary>
    public void OnBtnAdBonus()
    {
        btnAdBonus.interactable = false;
        AdsManager.Instance.Show(delegate
        {
            watchAdBonus = true;
            txtReward.text = string.Format("LOVE POINT\n{0}\n", Utils.ToMetricPrefixString(Reward));
        });
    }

    /// <summary>
    /// Ticket retry: without a ticket it opens the shop; otherwise it spends one, restarts the roll
    /// and counts down the allowance, disabling the button at 0. After 3 uses the labels read 3/9.
    /// </summary>
    public void OnBtnTicket()
    {
        if (AppData.Ticket < BONUS_TICKET_PRICE)
        {
            UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("not_enough_ticket"), UIMessage.SHOW_TIME);
            ShopPanel.Instance.Show();
            return;
        }

        AppData.Ticket--;

        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent(
            "Trip",
            "Ticket",
            UserDataManager.SelectedGirl + "", UserDataManager.PlayTime,
            "Bikini", girlClear.ToString()
        );

        StartCoroutine(AnimRestart());
        if ((--ticketCount) == 0)
        {
            btnTicket.interactable = false;
        }

        txtTicketCount.text = string.Format("{0}/{1}", TRY_TICKET - ticketCount, TRY_TICKET);
        txtButton[3].text = string.Format(GoogleDocsLocalization.Instance.Get((successCount == 0) ? "romance_button_ticket" : "romance_button_ticket_cont"), TRY_TICKET - ticketCount, TRY_TICKET);

    }

    /// <summary>
    /// Opens the offer for the all-bikini bundle handled by the purchase callback in Start.
    /// </summary>
    public void OnBtnEvent()
    {
        EventPopup.Instance.Show("thekingoflove_bikini_gem_99");
    }
}
