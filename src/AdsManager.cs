using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public enum eInterstitialInterval
    {
        Time, Count
    }

    const long AD_INTERVAL = 180;
    const int LEVEL_LIMIT = 15;

    public const int None = -1;
    public const int eUnityAds = 0;
    public const int eAdColony = 1;
    public const int eVungle = 2;
    public const int Count = 3;

    public const int iCauly = 0;
    public const int iTNK = 1;
    public const int iCount = 2;

    static string[] ADS =
    {
        "UnityAds", "AdColony", "Vungle"
    };

    public delegate void EventHandler();

    public static AdsManager Instance { get; private set; }
    public int Index { get; private set; }

    long lastAdTime;
    int lastCount;
    int showCount;

    bool[] available = new bool[Count];

    int bottomBanner = None;

    event EventHandler onAdsEnd;

    
	int interstitialIndex = 1;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if(Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }

        Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID");
        AdColony.Configure("1.2.0", "YOUR_ADCOLONY_APP_ID", new string[] { "YOUR_ADCOLONY_ZONE_ID" });

        Index = Random.Range(0, Count);

        UpdateInterstitialShowCount();

		if(AppData.GetTutorial(21) == false)
		{
			AppData.SetTutorial(21, true);
		}
    }

	public void ShowBottom()
	{
		if (SpyPanel.Instance.Visible || bottomBanner == iTNK)
		{
			return;
		}

#if UNITY_ANDROID && !UNITY_EDITOR
		if (AdMob.Instance.BannerBottom.IsOnScreen) {
			return;	
		}

		if (Random.value < 0.8f) {
			AdMob.Instance.BannerBottom.Show();
		} else {
			GamePanel.Instance.imgBanner.gameObject.SetActive (true);
		}
#endif
		bottomBanner = iTNK;
	}

	public void HideBottom()
	{
		if (SpyPanel.Instance.Visible) {
			return;
		}

		AdMob.Instance.BannerBottom.Hide();
		GamePanel.Instance.imgBanner.gameObject.SetActive (false);
		bottomBanner = iCauly;
	}

    public bool IsAvailable()
    {
        bool ret = CheckAds(eUnityAds);
        ret |= CheckAds(eAdColony);
        ret |= CheckAds(eVungle);

        return ret;
    }

    public bool CheckAds(int index)
    {
        bool ret = false;

        switch(index)
        {
            case eUnityAds:
                ret = Advertisement.isReady();
                break;
            case eVungle:
                ret = Vungle.isAdvertAvailable();
                break;
            case eAdColony:
                ret = AdColony.IsVideoAvailable("YOUR_ADCOLONY_ZONE_ID");
                break;
        }

        available[index] = ret;

        return ret;
    }

    public void Show(EventHandler onAdsEnd)
    {
        for (int i = 0; i < Count; i++)
        {
            Index = ++Index % Count;
            
            if(available[Index])
            {
                break;
            }
        }

        switch (Index)
        {
            case eUnityAds:
                ShowOptions opts = new ShowOptions() { pause = true, resultCallback = result => {
                    switch (result)
                    {
                        case ShowResult.Failed:
                            break;
                        case ShowResult.Finished:
                            if (onAdsEnd != null)
                            {
                                onAdsEnd();
                            }
                            break;
                        case ShowResult.Skipped:
                            break;
                    }
                } };
                
                Advertisement.Show(null, opts);
                break;
            case eAdColony:
                this.onAdsEnd = onAdsEnd;
                AdColony.OnVideoFinished += OnAdcolonyEnd;
                AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
                break;
            case eVungle:
                this.onAdsEnd = onAdsEnd;
                Vungle.onAdEndedEvent += OnVungleEnd;
                Vungle.playAd(false, string.Empty);
                break;
        }

        if (Index > eUnityAds && Index < Count)
        {
            AppData.AdsCount++;
#if UNITY_EDITOR
            Debug.Log("Ads Count : " + AppData.AdsCount);
#else
            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(ADS[Index]);
			IgaworksManager.Retention("Ads", ADS[Index]);
			IgaworksManager.FirstTimeExperience("Ads", ADS[Index]);
            
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Ads", ADS[Index], AppData.Level.ToString());

			TapjoyUnity.Tapjoy.TrackEvent("Ads", ADS[Index], AppData.AdsCount.ToString(), string.Empty,
				"Level", AppData.Level,
				"Rebirth", AppData.Rebirth,
				null, 0L);
#endif
        }
    }

    void OnAdcolonyEnd(bool ad_shown)
    {
        AdColony.OnVideoFinished -= OnAdcolonyEnd;

        if (ad_shown && onAdsEnd != null)
        {
            onAdsEnd();
        }
    }

    void OnVungleEnd()
    {
        Vungle.onAdEndedEvent -= OnVungleEnd;

        if (onAdsEnd != null)
        {
            onAdsEnd();
        }
    }

    public void ShowInterstitial(eInterstitialInterval interval)
    {
            if (!AppData.Premium)
            {
                switch (interval)
                {
                    case eInterstitialInterval.Time:
                        ShowInterstitialByTime();
                        break;
                    case eInterstitialInterval.Count:
                        ShowInterstitialByCount();
                        break;
                }
            }
      
    }

    void ShowInterstitialByTime()
    {
        if (lastAdTime == 0)
        {
            lastAdTime = TimeManager.CurrentTime;
            return;
        }

        if (AppData.Level >= LEVEL_LIMIT)
        {
            if (TimeManager.CurrentTime - lastAdTime > AD_INTERVAL)
            {
                lastAdTime = TimeManager.CurrentTime;
            }
        }
    }

    void ShowInterstitialByCount()
    {
        if (AppData.Level >= LEVEL_LIMIT)
        {
            if (++lastCount == showCount)
            {
                UpdateInterstitialShowCount();
            }
        }
    }

    void UpdateInterstitialShowCount()
    {
        showCount = 3;
        lastCount = 0;
    }
}
