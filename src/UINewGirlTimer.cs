/*
 * Counts down to a play-time bonus by showing the time left until the counter reaches INTERVAL.
 * When none is left, it sets the girl clear through AppData and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINewGirlTimer : MonoBehaviour {
    public const int INTERVAL = 69 * 60;
    public Slider barTimer;
    public Text txtTimer;
    
    public static UINewGirlTimer Instance { get; private set; }
    public bool Visible {
        get {
            return gameObject.activeInHierarchy;
        }
    }

    private void Awake() {
        Instance = this;

        // A deactivated object never runs Start, so the tick handler is registered only when time
        // is still left at load.
        gameObject.SetActive(AppData.UpdatePlayTime151026 < INTERVAL);
        if (AppData.UpdatePlayTime151026 >= INTERVAL) AppData.SetGirlClear(30, 2);
    }

    private void Start() {
        TimeManager.Instance.AddTimerHandler(delegate (long time) {
            long limit = INTERVAL - AppData.UpdatePlayTime151026;
            if (limit <= 0L) {
                AppData.SetGirlClear(30, 2);
                gameObject.SetActive(false);
                return;
            }
            txtTimer.text = string.Format("{0}:{1:00}", TimeManager.GetMinute(limit), TimeManager.GetSecond(limit));
            // The bar fills as time passes: with 1035 left of 4140, it reads 0.75.
            barTimer.value = 1f - limit / (float)INTERVAL;
        });
    }

    public void OnBtnClicked() {
        UIMessage.Instance.ShowLocalizedText("message_69mins_bonus");
    }
}
