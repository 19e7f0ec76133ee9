/*
 * Checks the HUD on a new game, then that a restart on the same prefs shows the saved level, coins
 * and last girl, with the title localized.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void StartShowsHudAndResumesSavedProgress()
	{
		Assert.Contains("txtLevel: Lv.1", Screen());
		Assert.True(GirlManager.Instance.Current.gameObject.activeSelf);

		AppData.Level = 4;
		AppData.Coin = 7;
		UserDataManager.SetInt("key_last_girl", 3);
		Start();

		string screen = Screen();
		Assert.Contains("txtLevel: Lv.5", screen);
		Assert.Contains("txtCoin: 7", screen);
		Assert.Equal(3, GirlManager.Instance.Current.Index);
		Assert.NotEqual("title", GoogleDocsLocalization.Instance.Get("title"));
	}
}
