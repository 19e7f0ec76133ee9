/*
 * Shows a screen with the current date point value, the level, a clock and a random background.
 * Value-changed handlers registered in Awake keep the date point and level labels in step. A timer
 * handler from Start updates the clock. Show refills every label directly, so it doesn't rely on
 * changes that arrived while the panel was closed. OnBtnNote closes this panel and passes control
 * to GamePanel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SpyPanel : BasePanel
{
    public static SpyPanel Instance { get; private set; }

    // Internal
    public Image imgBackground;
    public Slider barHP, barBossTimer;
    public Text txtLP, txtDate, txtCount, txtWatch;
    public GameObject imgNote, objExplain;

    protected override void Awake()
    {
        base.Awake();

        SpyPanel.Instance = this;
        UserDataManager.AddValueChangedHandler("key_date_point", OnLovePointChangeHandler);
        UserDataManager.AddValueChangedHandler("key_level", (value) => 
        {
            // The stored level is shown one higher. For example, stored level 0 shows as "1".
            txtDate.text = (AppData.Level + 1).ToString();
        });
    }

    protected override void Start()
    {
        base.Start();

        TimeManager.Instance.AddTimerHandler((time) =>
            {
                txtWatch.text = DateTime.Now.ToString("HH:mm");
            });
    }

    public override void Show()
    {
        AdsManager.Instance.ShowBottom();
        Show(true);
        txtLP.text = Utils.ToMetricPrefixString(AppData.DatePoint);
        txtDate.text = (AppData.Level + 1).ToString();
        imgBackground.overrideSprite = BackgroundManager.Instance.backgrounds[UnityEngine.Random.Range(0, BackgroundManager.Instance.backgrounds.Length)];
        objExplain.SetActive(true);
    }

    public override void Hide()
    {
        Hide(true);
    }

    void OnLovePointChangeHandler(object value)
    {
        // The handler casts the passed value straight to double, so it expects key_date_point to
        // hold a double.
        double tmp = (double)value;
        // Changes are ignored while hidden. Show reads AppData.DatePoint again anyway.
        if (Visible)
        {
            txtLP.text = Utils.ToMetricPrefixString(tmp);
        }
    }

    public void OnBtnNote()
    {
        // This panel is hidden before GamePanel's note handler runs.
        Hide();
        GamePanel.Instance.OnBtnNote();
    }
}
