/*
 * Runs a trip mini-game: the player has a limited number of tries to uncover two hidden items on a
 * 5x5 grid, then picks one of three shuffled gift boxes for a reward. Show rolls the two items,
 * builds the grid, pre-rolls the reward tier and its values, and resets the UI. Open is called for
 * each tapped cell and either starts the gift shuffle once every item is cleared or ends the round
 * when tries run out. Ads and coins add tries through AddCount, and OnBtnGift reveals the
 * pre-rolled reward in whichever box is tapped. OnBtnReward grants that reward and hides the
 * panel, while the isAnimation and isAnimGift flags drop input during their animations.
 */
using System.Collections;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.UI;

public class TripPanel : BasePanel
{
    /// <summary>
    /// Tries added after one watched ad.
    /// </summary>
    public const int BONUS_ADS = 5;
    /// <summary>
    /// Tries bought with one coin purchase in OnBtnCoin.
    /// </summary>
    public const int BONUS_COIN = 5;
    /// <summary>
    /// Coin cost of one BONUS_COIN purchase.
    /// </summary>
    public const int BONUS_COIN_PRICE = 5;
    /// <summary>
    /// Coins granted for the top reward when the girl's outfit is already owned.
    /// </summary>
    public const int REWARD_COIN = 10;

    /// <summary>
    /// Rows are read by purpose and columns by level tier (0 below level 49, 1 below 59, 2
    /// otherwise). Rows 6 and 5 are cumulative thresholds for the reward tier, and rows 0/1 and 2/3
    /// are the min/max pairs for the two love-point multipliers.
    /// </summary>
    public static float[][] PROBABILITY = new float[][]
    {
        new float[] { 0.03f, 0.04f, 0.05f },
        new float[] { 0.05f, 0.06f, 0.07f },
        new float[] { 0.05f, 0.06f, 0.07f },
        new float[] { 0.06f, 0.07f, 0.08f },
        new float[] { 0.7f, 0.65f, 0.6f },
        new float[] { 0.29f, 0.33f, 0.37f },
        new float[] { 0.01f, 0.02f, 0.03f },
    };

    public static TripPanel Instance { get; private set; }

    public int Count
    {
        // The setter also refreshes the on-screen try counter, so changes should go through Count
        // rather than the field.
        get { return count; }
        private set
        {
            count = value;
            txtCount.text = count.ToString();
        }
    }

    public GameObject body;

    public UITripItem[] items;
    public GameObject cellGroup;
    /// <summary>
    /// Collected from cellGroup's children in Awake, and their order defines the map index. Because
    /// map is read as y * 5 + x, this is expected to hold 25 cells.
    /// </summary>
    UITripCell[] cells;

    public Image imgFade;

    public RectTransform cellPanel;
    public Transform txtShow;
    public Text txtCount;
    public Text txtTalk;
    public GameObject btnGift;
    public GameObject btnFailed;
    public Transform imgLight;
    public Image[] imgGift;
    public Image[] imgGiftBox;
    public Text[] txtGift;
    public Text txtAds;
    public Button btnAds;
    public Image imgReward;
    public SpriteRenderer fadeOut;
    public SpriteRenderer light;
    public GameObject reward;
    public GameObject btnBikini;
    public Text txtBikini;

    /// <summary>
    /// Resting y of the cell panel. AnimCellPanel slides between this value and 500 units below it.
    /// </summary>
    float startCellPanel;
    /// <summary>
    /// True while the grid is slid up. It is updated only when a slide finishes.
    /// </summary>
    bool showCellPanel = true;
    /// <summary>
    /// Multipliers of the girl's bonus: [0] is paid for reward tier 0 and [1] for tier 1, with [1]
    /// always rolled from the higher range.
    /// </summary>
    float[] rewardValue = new float[2];

    CanvasGroup cellCanvas;
    CanvasGroup giftCanvas;

    /// <summary>
    /// One entry per cell: -1 means empty, and any other value is the index of the item placed
    /// there.
    /// </summary>
    int[] map;
    /// <summary>
    /// Resting height of the gift images, used by AnimGift as the base of its rise.
    /// </summary>
    float y;

    /// <summary>
    /// Ad bonuses left this round: 2 at Show when an ad is available, otherwise 0.
    /// </summary>
    int adsCount;
    /// <summary>
    /// Reward tier rolled in Show: 0 and 1 pay love points from rewardValue, and 2 gives the
    /// outfit, or coins if it is already owned.
    /// </summary>
    int rewardResult;
    int count;
    /// <summary>
    /// True while the girl is shown in the bikini outfit. It only toggles when girlClear is 2.
    /// </summary>
    bool isBikini;
    /// <summary>
    /// Blocks OnBtnGift while the shuffle or reveal runs. AnimGiftSelect never clears it, so only
    /// one box pick is taken until Show resets the flag.
    /// </summary>
    bool isAnimGift;
    /// <summary>
    /// Clear level of the selected girl. A value of 2 means the bikini outfit is owned.
    /// </summary>
    int girlClear;

    Vector3 startPos;

    /// <summary>
    /// Guard so that only one AnimCellPanel slide runs at a time. Requests made during a slide are
    /// dropped, not queued.
    /// </summary>
    bool isAnimation;

    protected override void Awake()
    {
        base.Awake();

        // Published as a singleton, so other code reaches the live panel through Instance.
        Instance = this;

        cells = cellGroup.GetComponentsInChildren<UITripCell>();
        // Captured before any slide moves the panel, so it is the true resting position.
        startCellPanel = cellPanel.anchoredPosition.y;
        cellCanvas = cellPanel.GetComponent<CanvasGroup>();
        giftCanvas = btnGift.GetComponent<CanvasGroup>();
        // Rest position of the first gift image. Show copies its y into the field y for every
        // gift.
        startPos = imgGift[0].transform.localPosition;
    }

    protected override void Start()
    {
        base.Start();

        // Runs for every completed purchase. It only reacts to item ids that are longer than the
        // base bikini id, contain "bikini" and are not the gem item. The suffix is then parsed as
        // the girl number, so the base id followed by "07" marks girl 7's outfit as owned.
        BillingManager.Instance.onPurchased += (item) =>
        {
            if (item.Length > "thekingoflove_bikini".Length && item.Contains("bikini") && item != "thekingoflove_bikini_gem_99")
            {
                AppData.SetGirlClear(int.Parse(item.Replace("thekingoflove_bikini", string.Empty)), 2);
                txtBikini.text = "ON";
                girlClear = 2;
                if (girlClear == 2)
                {
                    // Once the outfit is owned, the third gift becomes a coin reward, sized to
                    // 100x106 to match the coin icon.
                    txtGift[3].text = "Coin +10";
                    imgGift[2].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "icon_coin");
                    imgGift[2].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100);
                    imgGift[2].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 106);
                }
                else
                {
                    imgGift[2].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "trip_bikini");
                    imgGift[2].SetNativeSize();
                    txtGift[3].text = "FREE";
                }
                // Refreshes the proposal panel so it sees the new clear level.
                ProposalPanel.Instance.UpdateInfo();
            }
        };
    }

    public override void Show()
    {
        base.Show();
        // Each trip starts with 10 tries.
        Count = 10;

        // Hides the result UI left over from a previous round.
        btnGift.SetActive(false);
        btnFailed.SetActive(false);
        body.SetActive(false);
        reward.SetActive(false);

        // The second item is re-rolled until it differs from the first, so AppData.ItemCount must
        // be at least 2 for this loop to end.
        items[0].Init(UnityEngine.Random.Range(0, AppData.ItemCount));
        do
        {
            items[1].Init(UnityEngine.Random.Range(0, AppData.ItemCount));
        }
        while (items[0].Index == items[1].Index);

        // Must run after both items are initialised, because the map is filled with their Index
        // values.
        GenerateMap();
        cellPanel.gameObject.SetActive(false);
        imgLight.gameObject.SetActive(false);

        // Returns every gift image to its resting height and hides it, undoing any rise left by
        // AnimGift.
        y = startPos.y;
        foreach (Image img in imgGift)
        {
            var pos = img.transform.localPosition;
            pos.y = y;
            img.transform.localPosition = pos;
            img.gameObject.SetActive(false);
        }

        girlClear = AppData.GetGirlClear(UserDataManager.SelectedGirl);

        // Level tier selects the PROBABILITY column. For example, level 50 is below 59 but not
        // below 49, so the tier is 1.
        int level = 0;
        if (AppData.Level < 49)
        {
            level = 0;
        }
        else if (AppData.Level < 59)
        {
            level = 1;
        }
        else
        {
            level = 2;
        }

        rewardResult = 0;
        // The thresholds are cumulative. At tier 0, a roll of 0.01 or less gives tier 2, up to
        // 0.29 gives tier 1 (28%), and anything above that gives tier 0.
        var prob = UnityEngine.Random.value;
        if (prob <= PROBABILITY[6][level])
        {
            rewardResult = 2;
        }
        else if (prob <= PROBABILITY[5][level])
        {
            rewardResult = 1;
        }
        else
        {
            rewardResult = 0;
        }

        // At tier 0 the first multiplier lies in 0.03..0.05 and the second in 0.05..0.06. With a
        // bonus of 1000 and a multiplier of 0.04, the label shows 40 love points.
        rewardValue[0] = UnityEngine.Random.Range(PROBABILITY[0][level], PROBABILITY[1][level]);
        rewardValue[1] = UnityEngine.Random.Range(PROBABILITY[2][level], PROBABILITY[3][level]);

        txtGift[0].text = string.Format("LOVE POINT\n{0}", Utils.ToMetricPrefixString(DataManager.Girl.Bonus * rewardValue[0]));
        txtGift[1].text = string.Format("LOVE POINT\n{0}", Utils.ToMetricPrefixString(DataManager.Girl.Bonus * rewardValue[1]));
        // The third gift shows coins once the outfit is owned, and the free outfit otherwise.
        if (girlClear == 2)
        {
            txtGift[3].text = "Coin +10";
            imgGift[2].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "icon_coin");
            imgGift[2].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100);
            imgGift[2].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 106);
        }
        else
        {
            imgGift[2].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "trip_bikini");
            imgGift[2].SetNativeSize();
            txtGift[3].text = "FREE";
        }

        // Allows two ad bonuses per round, but only if an ad is ready now.
        if (AdsManager.Instance.IsAvailable())
        {
            adsCount = 2;
            btnAds.interactable = true;
            txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads");
        }
        else
        {
            adsCount = 0;
            btnAds.interactable = false;
            txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads_end");
        }

        isBikini = false;
        // Shows the store price of this girl's outfit, using her number as two digits, until it is
        // owned. After that it shows ON.
        txtBikini.text = girlClear != 2 ? BillingManager.Instance.Price(string.Format("bikini{0:00}", UserDataManager.SelectedGirl))
            : "ON";

        isAnimGift = false;

        ShowCellPanel(true);

        // Counts a trip for this girl as soon as the panel opens, whether or not the round is won.
        AppData.AddGirlTrip(UserDataManager.SelectedGirl);

        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Yes", UserDataManager.SelectedGirl.ToString(), 
            UserDataManager.PlayTime, "Bikini", girlClear.ToString());

        // The puzzle hint is shown only on the first trip, because tutorial flag 12 is then set.
        if (!AppData.GetTutorial(12))
        {
            UIMessage.Instance.ShowLocalizedText("romance_puzzle_desc", UIMessage.SHOW_TIME);
            AppData.SetTutorial(12, true);
        }

        IgaworksManager.Retention("Trip", "Show");
        IgaworksManager.FirstTimeExperience("Trip", "Show");

        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Show", AppData.Level.ToString());
        Tapjoy.TrackEvent("Trip", "Show", UserDataManager.SelectedGirl.ToString(), girlClear.ToString(), 
            "Level", AppData.Level, "Rebirth", AppData.Rebirth, null, 0);

        AdsManager.Instance.HideBottom();
    }

    protected override IEnumerator AnimShow()
    {
        // Fades a white overlay in over 0.5 s, eased with a quarter sine. The scene is swapped
        // while the screen is fully white, and then the overlay fades out again.
        Color c = Color.white;
        c.a = 0;
        imgFade.gameObject.SetActive(true);

        var time = 0f;
        var duration = 0.5f;
        while (time < duration)
        {
            imgFade.color = c;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            c.a = Mathf.Lerp(0f, 1f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
        }

        // The main girl is swapped for the trip version of the selected girl while the overlay
        // fully covers the screen.
        GirlManager.Instance.Current.gameObject.SetActive(false);
        
        GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).Appear(false);

        BackgroundManager.Instance.ChangeTrip();

        body.SetActive(true);

        GamePanel.Instance.Hide();

        time = 0f;
        while (time < duration)
        {
            imgFade.color = c;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            c.a = Mathf.Lerp(1f, 0f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
        }
        imgFade.color = Color.clear;
        imgFade.gameObject.SetActive(false);

        // Called only after the fade, so the panel is not treated as shown while the overlay is
        // still up.
        EndShow();

        txtTalk.text = GoogleDocsLocalization.Instance.Get("trip_start");

        // If the grid was left slid down, it is slid back up once the panel is visible.
        if (!showCellPanel)
        {
            StartCoroutine(AnimCellPanel(!showCellPanel));
        }
    }

    protected override IEnumerator AnimHide()
    {
        // Mirrors AnimShow: the same white fade covers the restore of the main girl, the
        // background and the game panel.
        Color c = Color.white;
        c.a = 0;
        imgFade.gameObject.SetActive(true);

        var time = 0f;
        var duration = 0.5f;
        while (time < duration)
        {
            imgFade.color = c;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            c.a = Mathf.Lerp(0f, 1f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
        }

        GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).gameObject.SetActive(false);

        GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).Disappear();

        GirlManager.Instance.Current.gameObject.SetActive(true);

        BackgroundManager.Instance.Restore();

        body.SetActive(false);

        GamePanel.Instance.Show();

        time = 0f;
        while (time < duration)
        {
            imgFade.color = c;
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            c.a = Mathf.Lerp(1f, 0f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
        }
        imgFade.color = Color.clear;
        imgFade.gameObject.SetActive(false);

        EndHide();

        // The grid is turned off only after the fade-out, so it stays visible under the overlay.
        cellPanel.gameObject.SetActive(false);

        AdsManager.Instance.ShowBottom();
    }

    public void Open(int index)
    {
        // Every tap costs a try, even a hit.
        Count--;

        // A negative index means an empty cell was tapped. While tries remain, nothing more
        // happens. On the last try it falls through to the failure check: with Count at 1 and an
        // empty tap, Count becomes 0 and the round fails unless every item is already clear.
        if (Count > 0 && index <= -1)
        {
            return;
        }

        var clear = true;
        // Opens each item that matches the tapped index, and clear stays true only if every item
        // reports Clear.
        foreach (UITripItem item in items)
        {
            if (item.Index == index)
            {
                item.Open();
            }
            if (!item.Clear)
            {
                clear = false;
            }
        }

        // Success is checked before failure, so clearing the last item on the final try still
        // wins.
        if (clear)
        {
            StartCoroutine(AnimShuffle());
            txtTalk.text = GoogleDocsLocalization.Instance.Get("trip_select");

            IgaworksManager.Retention("Trip", "Success");
            IgaworksManager.FirstTimeExperience("Trip", "Success");

            SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Success", AppData.Level.ToString());
            Tapjoy.TrackEvent("Trip", "Success", adsCount.ToString(), rewardResult.ToString(),
                "Level", AppData.Level, "Rebirth", AppData.Rebirth, null, 0);
        }
        else if (Count == 0)
        {
            // Slides the grid down and shows the fail button. AddCount undoes both when tries are
            // bought.
            StartCoroutine(AnimCellPanel(false));
            btnFailed.SetActive(true);

            IgaworksManager.Retention("Trip", "Fail");
            IgaworksManager.FirstTimeExperience("Trip", "Fail");

            SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Fail", AppData.Level.ToString());
            Tapjoy.TrackEvent("Trip", "Fail", adsCount.ToString(), rewardResult.ToString(),
                "Level", AppData.Level, "Rebirth", AppData.Rebirth, null, 0);

            // Tells the player when no ad is ready to buy more tries.
            if (!AdsManager.Instance.IsAvailable())
            {
                UIMessage.Instance.ShowLocalizedText("no_ads_count", UIMessage.SHOW_TIME);
            }
        }
    }

    IEnumerator AnimShuffle()
    {
        // Set before the shuffle, so boxes cannot be picked until AnimShuffleBox ends.
        isAnimGift = true;
        StartCoroutine(AnimShowCellPanel(false));
        btnGift.SetActive(true);
        giftCanvas.alpha = 1;
        // Resets the boxes to opaque at 1.5 scale, because AnimGiftBox fades and enlarges them
        // when a gift is revealed.
        for (int i = 0; i < 3; i++)
        {
            imgGiftBox[i].color = Color.white;
            imgGiftBox[i].transform.localScale = Vector3.one * 1.5f;
            imgGiftBox[i].gameObject.SetActive(true);
        }

        // Places imgGift[rewardResult] in slot index and the other two gifts in the other slots,
        // with x = 225 * (slot - 1). For example, with rewardResult 1, index 0 and offset 2,
        // imgGift[1] is at -225, imgGift[2] at 225 and imgGift[0] at 0. The slot rules always give
        // three distinct slots.
        int index = UnityEngine.Random.Range(0, 2);
        int offset = UnityEngine.Random.Range(1, 3);

        Vector3 pos = imgGift[0].transform.localPosition;
        float start = pos.y;
        // The gifts start 200 units above their rest and drop into the boxes.
        pos.y += 200f;

        pos.x = 225f * (index - 1);
        imgGift[(0 + rewardResult) % 3].transform.localPosition = pos;
        pos.x = 225f * ((index + offset) % 3 - 1);
        imgGift[(1 + rewardResult) % 3].transform.localPosition = pos;
        pos.x = 225f * ((index + (offset == 2 ? 1 : 2)) % 3 - 1);
        imgGift[(2 + rewardResult) % 3].transform.localPosition = pos;

        foreach (Image img in imgGift)
        {
            img.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);
        // The gifts first drop and hide, then the boxes shuffle, and only then are taps accepted.
        yield return StartCoroutine(AnimHideGifts(pos.y, start));
        yield return StartCoroutine(AnimShuffleBox());
        isAnimGift = false;
    }

    IEnumerator AnimHideGifts(float top, float bottom)
    {
        // Eases out with a quarter sine. After the loop every gift is snapped exactly to the
        // bottom, because t stops short of 1.
        var time = 0f;
        var duration = 1f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            var t = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            for (int i = 0; i < 3; i++)
            {
                var pos = imgGift[i].transform.localPosition;
                pos.y = Mathf.Lerp(top, bottom, t);
                imgGift[i].transform.localPosition = pos;
            }
            time += Time.fixedDeltaTime;
        }
        for (int i = 0; i < 3; i++)
        {
            var pos = imgGift[i].transform.localPosition;
            pos.y = bottom;
            imgGift[i].transform.localPosition = pos;
            imgGift[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs in three one-second phases. First, boxes 0 and 2 close in towards x -10 and +10; then
    /// all boxes jitter within 20 units; then box 1 sits at 0 and the outer boxes ease back out.
    /// Box 2 always takes box 0's mirrored x, so the layout must be symmetric about x = 0.
    /// </summary>
    IEnumerator AnimShuffleBox()
    {
        var time = 0f;
        var duration = 1f;
        Vector3 pos = imgGiftBox[0].transform.localPosition;
        Vector3 start = pos;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            var t = time / duration;
            // Lerps from the box's current x each frame, so the approach speeds up as t grows.
            pos.x = Mathf.Lerp(imgGiftBox[0].transform.localPosition.x, -10f, t);
            imgGiftBox[0].transform.localPosition = pos;
            pos.x *= -1;
            imgGiftBox[2].transform.localPosition = pos;
            time += Time.fixedDeltaTime;
        }

        time = 0f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            pos.y = start.y + UnityEngine.Random.Range(-20f, 20f);
            for (int i = 0; i < 3; i++)
            {
                pos.x = UnityEngine.Random.Range(-20f, 20f);
                imgGiftBox[i].transform.localPosition = pos;
            }
            time += Time.fixedDeltaTime;
        }

        time = 0f;
        pos = start;
        pos.x = 0f;
        imgGiftBox[1].transform.localPosition = pos;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            var t = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            pos.x = Mathf.Lerp(-10f, start.x, t);
            imgGiftBox[0].transform.localPosition = pos;
            pos.x *= -1;
            imgGiftBox[2].transform.localPosition = pos;
            time += Time.fixedDeltaTime;
        }
    }

    public void ShowCellPanel(bool show)
    {
        // Fades and scales the grid in or out. AnimCellPanel, by contrast, slides it.
        StartCoroutine(AnimShowCellPanel(show));
    }

    IEnumerator AnimShowCellPanel(bool show)
    {
        cellPanel.gameObject.SetActive(true);
        // When showing, the panel shrinks from 1.25 to 1 and fades in. When hiding, it grows from
        // 1 to 1.5 and fades out. Alpha and scale are reset at the end, and only the active state
        // reflects the result.
        cellPanel.localScale = Vector3.one * (show ? 1.25f : 1);
        cellCanvas.alpha = show ? 0 : 1;
        var time = 0f;
        var duration = 0.5f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            cellCanvas.alpha = show ? time / duration : 1 - time / duration;
            cellPanel.localScale = Vector3.one * (show ? Mathf.Lerp(1.25f, 1f, time / duration) : Mathf.Lerp(1f, 1.5f, time / duration));
        }
        cellCanvas.alpha = 1;
        cellPanel.localScale = Vector3.one;
        cellPanel.gameObject.SetActive(show);
    }

    public void OnBtnShow()
    {
        // Toggles the grid between up and down.
        StartCoroutine(AnimCellPanel(!showCellPanel));
    }

    IEnumerator AnimCellPanel(bool show)
    {
        if (isAnimation)
        {
            yield break;
        }

        isAnimation = true;

        var pos = cellPanel.anchoredPosition;

        txtShow.localRotation = Quaternion.Euler(0, 0, 0);

        var time = 0f;
        var duration = 0.25f;
        // The hidden position is 500 units below the rest height, and txtShow turns 180 degrees to
        // point the other way.
        var offset = startCellPanel - 500;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;
            var t = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            pos.y = show ? Mathf.Lerp(offset, startCellPanel, t) : Mathf.Lerp(startCellPanel, offset, t);
            cellPanel.anchoredPosition = pos;
            txtShow.localRotation = Quaternion.Euler(0, 0, show ? Mathf.Lerp(180, 0, t) : Mathf.Lerp(0, 180, t));
        }

        isAnimation = false;
        // Set only after the slide, so a new toggle during the slide is dropped by the guard.
        showCellPanel = show;
    }

    public void OnBtnAd()
    {
        CommonPopup.Instance.SetButtons(CommonPopup.eButtonStyle.YesNo)
            .SetTitle("BONUS")
            .SetMessage(GoogleDocsLocalization.Instance.Get("romance_popup_bonus"))
            .SetOKHandler(() =>
            {
                IgaworksManager.Retention("Trip", "Ads");
                IgaworksManager.FirstTimeExperience("Trip", "Ads");
                SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Ads", AppData.Level.ToString());
                Tapjoy.TrackEvent("Trip", "Ads", adsCount.ToString(), rewardResult.ToString(), 
                    "Level", AppData.Level, "Rebirth", AppData.Rebirth, null, 0);

                // The ad counter is decremented when the player confirms, before the ad result is
                // known, and the button is disabled at zero.
                if (--adsCount == 0)
                {
                    txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads_end");
                    btnAds.interactable = false;
                }
                // Tries are added only in the ad callback. If no further ad is ready, the button
                // is disabled even if adsCount was still positive.
                AdsManager.Instance.Show(() =>
                {
                    AddCount(BONUS_ADS);
                    if (!AdsManager.Instance.IsAvailable())
                    {
                        adsCount = 0;
                        btnAds.interactable = false;
                        txtAds.text = GoogleDocsLocalization.Instance.Get("romance_button_ads_end");
                    }
                });
            })
            .Show();
    }

    public void OnBtnCoin()
    {
        // Checked first, so coins are never spent below zero. For example, 5 coins buy 5 tries.
        if (AppData.Coin < BONUS_COIN_PRICE)
        {
            UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"), UIMessage.SHOW_TIME);
            return;
        }
        AppData.Coin -= BONUS_COIN_PRICE;
        AddCount(BONUS_COIN);
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Coin", UserDataManager.SelectedGirl.ToString(), 
            UserDataManager.PlayTime, "Bikini", girlClear.ToString());
    }

    public void AddCount(int c)
    {
        Count += c;

        // Restores the grid and removes the fail button, so play can continue after a failure.
        if (!showCellPanel)
        {
            StartCoroutine(AnimCellPanel(!showCellPanel));
        }

        btnFailed.SetActive(false);
    }

    IEnumerator AnimFadeOut()
    {
        // Fades to black over 0.25 s, then shrinks a spotlight on the girl's face from 30 to 3 and
        // on to 0.01 over 2 s each. Next it goes from black to white over 2 s and from white to
        // clear over 1 s, before showing the reward button.
        fadeOut.gameObject.SetActive(true);
        light.gameObject.SetActive(true);

        var c = Color.black;
        c.a = 0;
        var time = 0f;
        var duration = 0.25f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            c.a = time / duration;
            fadeOut.color = c;
        }

        light.transform.position = GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).imgFace.transform.position;

        time = 0f;
        duration = 2f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            light.transform.localScale = Vector3.one * Mathf.Lerp(30f, 3f, time / duration);
        }
        time = 0f;
        duration = 2f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            light.transform.localScale = Vector3.one * Mathf.Lerp(3f, 0.01f, time / duration);
        }
        light.gameObject.SetActive(false);

        time = 0f;
        duration = 2f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            fadeOut.color = Color.Lerp(Color.black, Color.white, time / duration);
        }

        time = 0f;
        duration = 1f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            fadeOut.color = Color.Lerp(Color.white, Color.clear, time / duration);
        }
        fadeOut.gameObject.SetActive(false);

        txtTalk.text = GoogleDocsLocalization.Instance.Get("trip_end");
        reward.SetActive(true);
    }

    void GenerateMap()
    {
        // Every cell starts empty (-1). The first item then claims 4 cells and the second 3, and
        // each cell is initialised from its map value.
        map = new int[cells.Length];
        for (int y = 0; y < cells.Length; y++)
        {
            map[y] = -1;
        }
        SetItem(items[0].Index, 4);
        SetItem(items[1].Index, 3);
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].Init(map[i]);
        }
    }

    int GetPoint(int x, int y)
    {
        // Outside the 5x5 grid this returns 0 rather than -1, so SetItem treats the edge like an
        // occupied cell.
        if (x < 0 || x >= 5 || y < 0 || y >= 5)
        {
            return 0;
        }
        return map[y * 5 + x];
    }

    void SetPoint(int x, int y, int v)
    {
        map[y * 5 + x] = v;
    }

    /// <summary>
    /// Picks a random empty start cell, then walks in a straight line from it, claiming empty cells
    /// until count cells hold the item. When blocked, it tries the opposite direction from the
    /// start, and if that is also blocked it turns to a random perpendicular axis. For example,
    /// with count 4, start (2,2) and d 0, it claims (2,3) and (2,4), hits the edge, switches to d
    /// 4, and claims (2,1).
    /// </summary>
    void SetItem(int item, int count)
    {
        int c = 1;
        int sx = 0;
        int sy = 0;
        // Retries random cells until an empty one is found.
        do
        {
            sx = UnityEngine.Random.Range(0, 5);
            sy = UnityEngine.Random.Range(0, 5);
        }
        while (GetPoint(sx, sy) != -1);

        SetPoint(sx, sy, item);

        int rx = sx;
        int ry = sy;
        // Directions 0 to 3 are +y, -y, +x and -x. Directions 4 to 7 are the same moves in reverse
        // order of axis pairs, so d + 4 is always the opposite direction.
        int d = UnityEngine.Random.Range(0, 4);
        do
        {
            switch (d)
            {
                case 0: case 5:
                    ry++; break;
                case 1: case 4:
                    ry--; break;
                case 2: case 7:
                    rx++; break;
                case 3: case 6:
                    rx--; break;
            }
            if (GetPoint(rx, ry) == -1)
            {
                SetPoint(rx, ry, item);
                c++;
            }
            else
            {
                // A first block reverses the direction. A second block on the vertical axis (4, 5)
                // switches to horizontal 2 or 3, and one on the horizontal axis (6, 7) switches to
                // vertical 0 or 1.
                if (d < 4)
                {
                    d += 4;
                }
                else if (d < 6)
                {
                    d = UnityEngine.Random.Range(2, 4);
                }
                else
                {
                    d = UnityEngine.Random.Range(0, 2);
                }
                // Every new direction restarts from the start cell, so the shape stays a line or a
                // cross through it.
                rx = sx;
                ry = sy;
            }
        }
        while (c < count);
    }

    public void OnBtnGift(int index)
    {
        if (isAnimGift)
        {
            return;
        }
        StartCoroutine(AnimGiftSelect(index));
    }

    /// <summary>
    /// The reward was decided in Show: whichever box is tapped, imgGift[rewardResult] is placed in
    /// that slot, and the other two gifts fill the remaining slots at random.
    /// </summary>
    IEnumerator AnimGiftSelect(int index)
    {
        isAnimGift = true;

        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Box", index.ToString(), 
            UserDataManager.PlayTime, "Reward", rewardResult.ToString());

        // Tiers 0 and 1 show the love points they will pay. Tier 2 shows coins or the free outfit,
        // depending on ownership.
        if (rewardResult != 2)
        {
            imgReward.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "dp_bonus");
            txtGift[2].text = string.Format("LOVE POINT\n{0}\n", 
                Utils.ToMetricPrefixString(DataManager.Girl.Bonus * (rewardResult == 0 ? rewardValue[0] : rewardValue[1])));
        }
        else
        {
            imgReward.overrideSprite = girlClear == 2 ? ResourceCache.Load<Sprite>("Atlas/AtlasUI", "icon_coin") :
                ResourceCache.Load<Sprite>("Atlas/AtlasUI", "trip_bikini");
            txtGift[2].text = girlClear == 2 ? "Coin +10" : "FREE";
        }

        imgReward.SetNativeSize();
        
        int offset = UnityEngine.Random.Range(1, 3);
        Vector3 pos = imgGift[0].transform.localPosition;

        pos.x = 225f * (index - 1);
        imgGift[(0 + rewardResult) % 3].transform.localPosition = pos;
        pos.x = 225f * ((index + offset) % 3 - 1);
        imgGift[(1 + rewardResult) % 3].transform.localPosition = pos;
        pos.x = 225f * ((index + (offset == 2 ? 1 : 2)) % 3 - 1);
        imgGift[(2 + rewardResult) % 3].transform.localPosition = pos;

        foreach (Image img in imgGift)
        {
            img.gameObject.SetActive(true);
        }

        // The highlight follows the revealed gift into the tapped slot.
        imgLight.transform.position = imgGift[rewardResult].transform.position;

        foreach (Image img in imgGiftBox)
        {
            StartCoroutine(AnimGiftBox(img));
        }

        yield return new WaitForSeconds(0.5f);
        imgLight.gameObject.SetActive(true);
        // The revealed gift and the light rise together, and both drive the shared giftCanvas
        // alpha.
        StartCoroutine(AnimGift(imgGift[rewardResult], 50f));
        StartCoroutine(AnimGift(imgLight.GetComponent<Image>(), 50f));
        SoundManager.Instance.Play("date_change");

        yield return new WaitForSeconds(0.5f);

        txtTalk.text = GoogleDocsLocalization.Instance.Get("trip_end");
        reward.SetActive(true);
    }

    IEnumerator AnimGiftBox(Image image)
    {
        // Each box fades to transparent while growing from 1.5 to 2 over 0.5 s, and then it is
        // hidden.
        Color c = image.color;
        var time = 0f;
        var duration = 0.5f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            c.a = 1 - time / duration;
            image.color = c;
            image.transform.localScale = Vector3.one * Mathf.Lerp(1.5f, 2f, time / duration);
        }
        image.gameObject.SetActive(false);
    }

    /// <summary>
    /// Raises the image by offset above the rest height y with an eased rise over 2 s. In the
    /// second half, the gift canvas alpha follows sin(pi * t), falling from 1 to 0, and it ends
    /// hidden.
    /// </summary>
    IEnumerator AnimGift(Image image, float offset)
    {
        Vector3 pos = image.transform.localPosition;
        giftCanvas.alpha = 1;

        var time = 0f;
        var duration = 2f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            if (time > duration * 0.5f)
            {
                giftCanvas.alpha = Mathf.Sin(time / duration * Mathf.PI);
            }
            pos.y = y + Mathf.Sin(time / duration * Mathf.PI * 0.5f) * offset;
            image.transform.localPosition = pos;
        }

        giftCanvas.alpha = 0;
    }

    public void OnBtnReward()
    {
        // Ignored unless the panel is fully shown, so the reward is not granted again while the
        // panel is closing.
        if (State != eState.Show)
        {
            return;
        }

        if (rewardResult == 2)
        {
            if (girlClear == 2)
            {
                AppData.Coin += REWARD_COIN;
            }
            else
            {
                AppData.SetGirlClear(UserDataManager.SelectedGirl, 2);
            }
        }
        else
        {
            // Pays the same amount the gift label showed: bonus times rewardValue[0] for tier 0,
            // or times rewardValue[1] for tier 1.
            AppData.DatePoint += DataManager.Girl.Bonus * (rewardResult == 0 ? rewardValue[0] : rewardValue[1]);
        }

        Hide();
    }

    public void OnBtnBikini()
    {
        IgaworksManager.Retention("Trip", "Bikini");
        IgaworksManager.FirstTimeExperience("Trip", "Bikini");
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Trip", "Bikini", AppData.Level.ToString());

        // An owned outfit is toggled on the girl. The label shows the action the next tap will
        // take (OFF while the outfit is worn).
        if (girlClear == 2)
        {
            isBikini = !isBikini;
            txtBikini.text = isBikini ? "OFF" : "ON";
            GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl).Appear(isBikini);
            Tapjoy.TrackEvent("Trip", "Bikini", UserDataManager.SelectedGirl.ToString(), txtBikini.text, 
                "Level", AppData.Level, "Rebirth", AppData.Rebirth, null, 0);
        }
        else
        {
            Tapjoy.TrackEvent("Trip", "Bikini", UserDataManager.SelectedGirl.ToString(), "Buy", 
                "Level", AppData.Level, "Rebirth", AppData.Rebirth, null, 0);
            // Starts the purchase of this girl's outfit. The onPurchased handler set up in Start
            // applies it.
            BillingManager.Instance.Purchase(string.Format("thekingoflove_bikini{0:00}", UserDataManager.SelectedGirl));
        }
    }
}
