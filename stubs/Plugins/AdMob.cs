// Stands in for the AdMob banner plugin: banners only remember whether they are shown.
public class AdMob : UnityEngine.MonoBehaviour
{
	public static AdMob Instance { get { return SA_Singleton<AdMob>.instance; } }

	public AdMobBanner BannerBottom = new AdMobBanner("Bottom");
	public AdMobBanner BannerPopup = new AdMobBanner("Popup");
}

public class AdMobBanner
{
	readonly string name;

	public bool IsOnScreen { get; private set; }

	public AdMobBanner(string name)
	{
		this.name = name;
	}

	public void Show()
	{
		PluginCalls.Record("AdMob.Banner" + name + ".Show");
		IsOnScreen = true;
	}

	public void Hide()
	{
		PluginCalls.Record("AdMob.Banner" + name + ".Hide");
		IsOnScreen = false;
	}
}
