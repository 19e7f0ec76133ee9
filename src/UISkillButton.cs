/*
 * Drives one skill button through two phases shown on two sliders and one text: a cooldown that
 * counts curCooltime up to Cooltime, and an active phase that counts curDuration up to duration.
 * The cooldown advances each frame in Update, but the active phase advances only when a caller
 * passes time to UpdateDuration. The active phase is over whenever curDuration >= duration, and
 * only then do the gauge and text show the cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillButton : MonoBehaviour
{
    public int index;
    
    public Image[] imgSkill;
    public Slider gaugeCooltime;
    public Slider gaugeDuration;
    public Text txtCooltime;

    private float curCooltime;
    private float duration;
    private float curDuration;

    private float pausedTime;

    /// <summary>
    /// Base cooldown shortened by the girl effect, recomputed on every read; base 60 with effect
    /// 0.25 gives 45.
    /// </summary>
    private float Cooltime
    {
        get
        {
            return SkillManager.SkillCooltime[index] * (1f - GirlManager.Instance.GetRealGirlEffect(AppData.Real.SkillCooltime[index]));
        }
    }

    /// <summary>
    /// Base duration lengthened by the girl effect; base 10 with effect 0.2 gives 12.
    /// </summary>
    private float Duration
    {
        get
        {
            return SkillManager.SkillDuration[index] * (1f + GirlManager.Instance.GetRealGirlEffect(AppData.Real.SkillDuration[index]));
        }
    }

    private void Awake()
    {
        foreach (var image in imgSkill)
            image.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("skill_button_{0}", index + 1));

        gaugeCooltime.value = 1f;
        gaugeDuration.value = 1f;
        txtCooltime.text = string.Empty;

        // Registers by index so SkillManager can reach this button.
        SkillManager.btnSkill[index] = this;
    }

    private void Start()
    {
        TimeManager.Instance.AfterEverySync(CheckCooltime);

        // Catches up the cooldown for the time since the skill was last used, and each later sync
        // does the same.
        CheckCooltime(UserDataManager.LastPlayedTime);

        // Equal values mean the skill starts with no active phase.
        curDuration = duration = Duration;
        // Button index i shows level slot i+1.
        gameObject.SetActive(AppData.SkillLevel[index + 1] > 0);
    }

    /// <summary>
    /// Raises, never lowers, curCooltime to the time since AppData.SkillTime; last use 100 and time
    /// 160 give at least 60.
    /// </summary>
    private void CheckCooltime(long time)
    {
        var offlineTime = time - AppData.SkillTime[index];
        if (curCooltime < offlineTime)
            curCooltime = offlineTime;

        UpdateCooltime();
    }

    /// <summary>
    /// Advances the active phase by dt and returns the new elapsed time; while the game panel is
    /// hidden nothing advances.
    /// </summary>
    public float UpdateDuration(float dt)
    {
        if (!GamePanel.Instance.Visible)
            return curDuration;

        if (curDuration < duration)
        {
            curDuration += dt;
            if (curDuration >= duration)
            {
                gaugeDuration.value = 1f;
                // At the end the skill is ended through SkillManager, and the text turns red for
                // the cooldown display.
                SkillManager.Instance.SkillEnd(index);

                txtCooltime.color = Color.red;
            }
            else
                gaugeDuration.value = 1f - curDuration / duration;

            var remainTime = (long)(duration - curDuration);
            // Under one second left shows one decimal, e.g. 0.7 at 14.3 of 15; otherwise minutes
            // and seconds.
            txtCooltime.text = duration <= curDuration ? string.Empty : (remainTime == 0 ? string.Format("{0:0.0}", duration - curDuration) : string.Format("{0}:{1:00}", TimeManager.GetMinute(remainTime, false), TimeManager.GetSecond(remainTime)));
        }

        return curDuration;
    }

    private void Update()
    {
        var dt = Time.deltaTime;

        if (curCooltime < Cooltime)
        {
            // A negative count is treated as a finished cooldown.
            if (curCooltime < 0)
            {
                curCooltime = Cooltime;
                return;
            }

            curCooltime += dt;
            UpdateCooltime();
        }
    }

    private void UpdateCooltime()
    {
        gaugeCooltime.value = curCooltime / Cooltime;
        // Only outside the active phase do the duration gauge and text mirror the cooldown.
        if (curDuration >= duration)
            gaugeDuration.value = gaugeCooltime.value;

        var remainTime = (long)(Cooltime - curCooltime);
        if (curDuration >= duration)
            txtCooltime.text = Cooltime <= curCooltime ? string.Empty : (remainTime == 0 ? string.Format("{0:0.0}", Cooltime - curCooltime) : string.Format("{0}:{1:00}", TimeManager.GetMinute(remainTime, false), TimeManager.GetSecond(remainTime)));
    }

    public void OnApplicationPause(bool paused)
    {
        if (paused)
            pausedTime = Time.realtimeSinceStartup;
        else if (curCooltime > 0f && curCooltime < Cooltime)
        {
            // Adds the real time spent paused, which Time.deltaTime does not cover; only applies
            // mid-cooldown.
            curCooltime += Time.realtimeSinceStartup - pausedTime;
            UpdateCooltime();
        }
    }

    public void OnBtnSkill()
    {
        if (curCooltime < Cooltime)
            return;

        if (Skill())
        {
            curCooltime = 0;
            Debug.Log(curCooltime);
            // CheckCooltime measures elapsed time from this stored value.
            AppData.SkillTime[index] = TimeManager.CurrentTime;
            AppData.AddSkillCount(index);
            // Replaces the fixed 15 set by Skill with the effect-adjusted Duration.
            duration = Duration;

            IgaworksManager.Retention("Skill", "Use");
            IgaworksManager.FirstTimeExperience("Skill", "Use");
            SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Skill", "Use", AppData.Level.ToString());
            TapjoyUnity.Tapjoy.TrackEvent("Skill", "Use", index.ToString(), AppData.SkillLevel[index + 1].ToString(), "Level", AppData.Level, "Rebirth", AppData.Rebirth, null, 0);
        }

        // The index 0 tutorial hand is hidden on every press, even one that starts nothing.
        if (index == 0)
            GamePanel.Instance.hands[4].SetActive(false);
    }

    public bool Skill()
    {
        // Refuses while already active; otherwise starts a fixed 15-second phase.
        if (curDuration < duration)
            return false;

        curDuration = 0;
        duration = 15f;

        SkillManager.Instance.SkillStart(index);

        txtCooltime.color = Color.blue;

        if (index > 0)
            SoundManager.Instance.Play(string.Format("skill{0}", index));

        return true;
    }

    public void ResetCooltime()
    {
        // Just below Cooltime so Update still runs once more, adding dt and refreshing the gauge
        // and text.
        if (curCooltime < Cooltime)
            curCooltime = Cooltime - 0.001f;
        // Backdates the last-use time so a later CheckCooltime also sees a full cooldown.
        AppData.SkillTime[index] = TimeManager.CurrentTime - (long)Cooltime;
    }
}
