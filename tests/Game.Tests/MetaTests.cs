/*
 * Drives the game's meta screens through the typed host commands that SceneTest plays, then checks
 * saved AppData values, which panels are visible, the texts shown and the plugin call log. Each
 * test starts from a new scene on its own prefs file, so currencies and counters start at the
 * values a new save holds. Store purchases are checked only in PluginCalls.Log, where billing
 * records them as unpaid. Some tests call Start again on the same prefs to check what survives a
 * rebuild.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Shop, quests, attendance, chat, cloud, offers, back button, spy, note, dev options, languages, talk, report.</summary>
public class MetaTests : SceneTest
{
	/// <summary>
	/// Derived-class field initializers run before the base constructor, so this count is taken
	/// before SceneTest builds the scene. Called and AskedUnpaid read only the entries logged after
	/// it.
	/// </summary>
	readonly int mark = PluginCalls.Log.Count;

	/// <summary>
	/// Matches the whole logged string, so arguments must be written exactly as the log formats
	/// them.
	/// </summary>
	bool Called(string call) { return PluginCalls.Log.Skip(mark).Contains(call); }
	/// <summary>Billing was asked for the product (the id past its store prefix) and answered unpaid.</summary>
	bool AskedUnpaid(string product) { return PluginCalls.Log.Skip(mark).Any(c => c.StartsWith("BillingManager.Purchase(") && c.EndsWith("_" + product + ") unpaid")); }
	/// <summary>
	/// Goes through the localization singleton, so the text follows the system language set before
	/// the most recent Start.
	/// </summary>
	static string L(string key) { return GoogleDocsLocalization.Instance.Get(key); }
	/// <summary>
	/// Counts the 31 indices 0 through 30 whose clear state is 2. Attendance compares this count
	/// before and after a claim to see whether an outfit was granted.
	/// </summary>
	static int Outfits() { return Enumerable.Range(0, 31).Count(i => AppData.GetGirlClear(i) == 2); }

	/// <summary>
	/// Gives the date of the moment 86400 seconds (one day) ago, so a claim made today continues
	/// the attendance streak.
	/// </summary>
	static int Yesterday() { return TimeManager.GetDate(TimeManager.CurrentTime - 86400, true); }

	/// <summary>
	/// Rows priced in coins charge at once and apply their effect. Store rows only reach billing,
	/// which answers unpaid, so coins, gems and outfits stay as they were.
	/// </summary>
	[Fact]
	public void ShopCoinRowsGrantAndStoreRowsGoToBillingUnpaid()
	{
		// 1000 coins pay for the coin rows; item 4 alone takes 100 of them, leaving 900.
		AppData.Coin = 1000;
		// Sets the skill timestamp to now, so the later check can see one of the rows push it back
		// by at least 300 seconds.
		AppData.SkillTime[0] = TimeManager.CurrentTime;
		// Read before buying, because item 4 must add exactly one Bonus of the current girl to the
		// date points.
		double point = AppData.DatePoint, bonus = DataManager.Girl.Bonus;
		Do("click btnMenu3 OnClick");
		Assert.True(ShopPanel.Instance.Visible);

		Do("click UIShopListItem4 Buy");
		Assert.Equal(point + bonus, AppData.DatePoint);
		Assert.Equal(900, AppData.Coin);
		Do("click UIShopListItem5 Buy", "click UIShopListItem6 Buy", "click UIShopListItem7 Buy");
		Assert.Equal(10, AppData.Ticket);
		Assert.True(SkillManager.Instance.IsActivated(5));
		Assert.True(AppData.SkillTime[0] <= TimeManager.CurrentTime - 300);

		// Snapshot taken so the three unpaid store rows can be shown to leave both currencies
		// untouched.
		int coin = AppData.Coin, gem = AppData.Gem;
		Do("click UIShopListItem1 Buy", "click UIShopListItem3 Buy", "click UIShopListItem8 Buy");
		// Only the end of the logged product id is compared, so whatever prefix the store puts in
		// front of it does not matter.
		Assert.True(AskedUnpaid("coin_1320"));
		Assert.True(AskedUnpaid("gem_199"));
		Assert.True(AskedUnpaid("bikini"));
		Assert.Equal(coin, AppData.Coin);
		Assert.Equal(gem, AppData.Gem);
		Assert.False(AppData.CheckBikiniAll());

		// Item 0 opens the free charger popup instead of buying anything.
		Do("click UIShopListItem0 Buy");
		Assert.True(FreeChargerPopup.Instance.Visible);
	}

	[Fact]
	public void QuestClaimPaysCoinsAndAddsStar()
	{
		// The count shown is Level plus one, so level 9 makes the third quest read 10/10 and
		// enables its claim. The first quest is not claimable yet.
		AppData.Level = 9;
		Do("click QuestPanel Show");
		UIQuestListItem row = QuestPanel.Instance.GetComponentsInChildren<UIQuestListItem>()[2];
		Assert.Equal("10/10", row.txtCount.text);
		Assert.True(row.btnUpgrade.interactable);
		Assert.False(QuestPanel.Instance.GetComponentsInChildren<UIQuestListItem>()[0].btnUpgrade.interactable);

		Do("click UIQuestListItem(Clone)#2 Reward");
		// The first claim pays 5 coins, sets the quest level to 1, lights one gold star and raises
		// the target to 50. At 10/50 the button is disabled again.
		Assert.Equal(5, AppData.Coin);
		Assert.Equal(1, AppData.QuestLevel[2]);
		Assert.Equal("star_gold", row.tmStars.GetChild(0).GetComponent<UnityEngine.UI.Image>().overrideSprite.name);
		Assert.Equal("10/50", row.txtCount.text);
		Assert.False(row.btnUpgrade.interactable);

		// The next claim pays the next level's reward (10 in the sheet).
		AppData.Level = 49;
		// Level 49 counts as 50 and meets the new target, so this second claim is allowed.
		Do("click UIQuestListItem(Clone)#2 Reward");
		Assert.Equal(5 + 10, AppData.Coin);

		// With quest 15 done (max level 1), the HUD's mark shows once play reaches a target: the tenth date.
		AppData.Level = 0;
		AppData.QuestLevel[15] = 1;
		// With nine dates done, one more clear reaches the tenth date.
		AppData.DateCount = 9;
		// Rebuilds the scene so the HUD reads the saved values with the mark off.
		Start();
		Assert.False(GamePanel.Instance.imgQuestNew.activeSelf);
		// The tap loop stops at the first clear and is capped at 300 taps, so it ends even if no
		// clear comes.
		for (int i = 0; i < 300 && AppData.DateCount == 9; i++)
			Do("tap");
		Assert.Equal(10, AppData.DateCount);
		Assert.True(GamePanel.Instance.imgQuestNew.activeSelf);
	}

	[Fact]
	public void AttendancePaysNextDayOncePerDate()
	{
		// On a new save the first claim pays day one, which is 1 coin and a streak of 1.
		Do("click AttendancePopup Show", "click AttendancePopup OnBtnOK");
		Assert.Equal(1, AppData.Coin);
		Assert.Equal(1, AppData.BonusDays);

		// One second later the date is the same, so the second claim must pay nothing and leave
		// the streak at 1.
		Do("wait 1", "click AttendancePopup Show", "click AttendancePopup OnBtnOK");
		Assert.Equal(1, AppData.Coin);
		Assert.Equal(1, AppData.BonusDays);
	}

	/// <summary>
	/// Each row saves the number of days already claimed, dates the last claim yesterday, claims
	/// once, and checks coins, tickets, gems, outfits gained and the new streak. With 27 days
	/// claimed, the reward grants one outfit and the streak wraps back to 0.
	/// </summary>
	[Theory]
	[InlineData(6, 0, 10, 0, 0, 7)]
	[InlineData(13, 0, 0, 3, 0, 14)]
	[InlineData(27, 0, 0, 0, 1, 0)]
	public void AttendanceDaySequenceRewards(int days, int coin, int ticket, int gem, int outfits, int next)
	{
		AppData.BonusDays = days;
		AppData.BonusLastDate = Yesterday();
		// Only the change is asserted, so the outfits are counted before the claim.
		int before = Outfits();
		Do("click AttendancePopup Show", "click AttendancePopup OnBtnOK");
		// Compares all five values as one array, so a single failure shows all of them.
		Assert.Equal(new[] { coin, ticket, gem, outfits, next }, new[] { AppData.Coin, AppData.Ticket, AppData.Gem, Outfits() - before, AppData.BonusDays });
	}

	[Fact]
	public void ChatShowsSentLineUnderNickname()
	{
		// Two nicknames are submitted, and the saved one ends up as the second with its
		// surrounding spaces trimmed.
		Do("click ChatPanel Show", "click ChatPanel OnNicknameSubmit A", "click ChatPanel OnNicknameSubmit  Romeo ");
		Assert.Equal("Romeo", AppData.Nickname);
		// Filling the input box lets the test see that sending clears it.
		ChatPanel.Instance.inputMessage.text = "hello";
		Do("click ChatPanel OnChatSubmit hello");
		// The sent line follows the nickname and a closing color tag in the rich-text chat log.
		Assert.Contains("Romeo: </color> hello", ChatPanel.Instance.txtChat.text);
		Assert.Equal(string.Empty, ChatPanel.Instance.inputMessage.text);

		// Longer nicknames are cut to their first eight characters.
		Do("click ChatPanel OnNicknameSubmit Maximilian");
		Assert.Equal("Maximili", AppData.Nickname);
	}

	[Fact]
	public void CloudSaveThenLoadRestoresNewestSnapshot()
	{
		// With no snapshot, a load ends and gives the save button back.
		Do("click CloudPopup Show", "click CloudPopup OnBtnLoad", "wait 1");
		Assert.False(CloudPopup.Instance.Loading);
		Assert.True(CloudPopup.Instance.btnSave.interactable);

		// Two saves with different coin values, so the load can be shown to pick the newer one,
		// 77.
		AppData.Coin = 42;
		Do("click CloudPopup Show", "click CloudPopup OnBtnSave", "wait 2");
		AppData.Coin = 77;
		Do("click CloudPopup OnBtnSave", "wait 2");
		// Each save wrote its own snapshot file in the manager's folder.
		Assert.Equal(2, Directory.GetFiles(GooglePlaySavedGamesManager.Folder, "*.snapshot").Length);
		// A load canceled by closing leaves the save button usable on the next open.
		Do("click CloudPopup OnBtnLoad", "click CloudPopup OnBtnCancel", "click CloudPopup Show");
		Assert.True(CloudPopup.Instance.btnSave.interactable);

		// Coins are changed before loading so the restored value differs from the live one.
		AppData.Coin = 1;
		Do("click CloudPopup OnBtnLoad", "wait 2");
		// A successful load requests quit instead of applying the data in place. The coins only
		// show 77 after a rebuild on the same prefs.
		Assert.True(EngineHost.QuitRequested);
		Start();
		Assert.Equal(77, AppData.Coin);
	}

	[Fact]
	public void EventOfferShowsPriceAndAsksBilling()
	{
		// A fresh popup shows event offer 1 with its price text.
		Do("click EventPopup Show");
		Assert.True(EventPopup.Instance.objEvent[1].activeSelf);
		Assert.Equal("₩19,900", EventPopup.Instance.txtPrice.text);

		// OK sends coin_1999 to billing and closes the popup; since it stays unpaid, no gems
		// arrive.
		Do("click EventPopup OnBtnOK");
		Assert.True(AskedUnpaid("coin_1999"));
		Assert.False(EventPopup.Instance.Visible);
		Assert.Equal(0, AppData.Gem);
	}

	[Fact]
	public void BackClosesPanelThenExitPopupQuits()
	{
		// Escape first closes the panel that is open.
		Do("click btnMenu3 OnClick", "key Escape");
		Assert.False(ShopPanel.Instance.Visible);
		// With nothing left open, Escape shows the exit popup instead.
		Do("key Escape");
		Assert.True(ExitPopup.Instance.Visible);

		Do("click ExitPopup OnBtnOK");
		// Confirming exit schedules a local notification before it requests quit.
		Assert.Contains(PluginCalls.Log.Skip(mark), c => c.StartsWith("AndroidNotificationManager.ScheduleLocalNotification"));
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void BackClosesTopmostInButtonOrder()
	{
		// Opens the shop, then the free charger popup through shop item 0, then the note. The
		// common popup comes last, so order lists the panels topmost first.
		Do("click btnMenu3 OnClick", "click UIShopListItem0 Buy", "click GamePanel OnBtnNote");
		CommonPopup.Show("x");
		BasePanel[] order = { FreeChargerPopup.Instance, NotePopup.Instance, CommonPopup.Instance, ShopPanel.Instance };
		for (int i = 0; i < order.Length; i++)
		{
			// Each Escape must close exactly the next panel in order while every panel beneath it
			// stays open.
			Assert.All(order.Skip(i), p => Assert.True(p.Visible));
			Do("key Escape");
			Assert.False(order[i].Visible);
		}
		// A note closed by Escape pays nothing, unlike its OK button.
		Assert.Equal(0d, AppData.DatePoint);
		Do("key Escape");
		Assert.True(ExitPopup.Instance.Visible);
		// Escape on the exit popup dismisses it without quitting.
		Do("key Escape");
		Assert.False(ExitPopup.Instance.Visible);
		Assert.False(EngineHost.QuitRequested);
	}

	[Fact]
	public void SpyScreenShowsLovePointsAndLevelAndOpensNote()
	{
		AppData.DatePoint = 1500;
		AppData.Level = 2;
		// Waits one second so the panel can fill its texts.
		Do("click SpyPanel Show", "wait 1");
		Assert.True(SpyPanel.Instance.Visible);
		Assert.Equal(Utils.ToMetricPrefixString(1500d), SpyPanel.Instance.txtLP.text);
		// Level 2 shows as date 3.
		Assert.Equal("3", SpyPanel.Instance.txtDate.text);
		// The watch shows two-digit hours and minutes.
		Assert.Matches(@"^\d\d:\d\d$", SpyPanel.Instance.txtWatch.text);

		// The note button swaps the spy panel for the note popup.
		Do("click SpyPanel OnBtnNote");
		Assert.False(SpyPanel.Instance.Visible);
		Assert.True(NotePopup.Instance.Visible);
		Do("click SpyPanel Show", "click SpyPanel Hide");
		Assert.False(SpyPanel.Instance.Visible);
	}

	[Fact]
	public void NoteShowsRewardAndOkPaysIt()
	{
		double reward = DataManager.Girl.Bonus;
		Do("click GamePanel OnBtnNote");
		Assert.True(NotePopup.Instance.Visible);
		// The reward text is a fixed label followed by the girl's Bonus in metric-prefix form.
		Assert.Equal("LOVE POINT\n" + Utils.ToMetricPrefixString(reward), NotePopup.Instance.txtReward.text);

		Do("click NotePopup OnBtnOK");
		Assert.Equal(reward, AppData.DatePoint);
		Assert.Equal(1, AppData.NoteCount);
	}

	[Fact]
	public void DeveloperRowsDoTheirCases()
	{
		AppData.DatePoint = 5;
		// Option rows are picked by clone index. Together these three take date points from 5 to
		// 10, tickets to 10 and level to 1.
		Do("click UIOptionListItem(Clone)#8 Click", "click UIOptionListItem(Clone)#9 Click", "click UIOptionListItem(Clone)#11 Click");
		Assert.Equal((10d, 10, 1), (AppData.DatePoint, AppData.Ticket, AppData.Level));

		// Row 31 opens the event popup on offer 2.
		Do("click UIOptionListItem(Clone)#31 Click");
		Assert.True(EventPopup.Instance.Visible && EventPopup.Instance.objEvent[2].activeSelf);
		// One of these rows sends the test tag through OneSignal and the other requests quit.
		Do("click UIOptionListItem(Clone)#30 Click", "click UIOptionListItem(Clone)#0 Click");
		Assert.True(Called("OneSignal.SendTag(type, test)"));
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void TextsFollowSystemLanguageWithEnglishFallback()
	{
		// The language is set inside beforeBuild, after the reset and before the build, so
		// localization picks it up while the scene is built.
		Start(() => Application.systemLanguage = SystemLanguage.Korean);
		Assert.Equal(("그녀가 기다려요", "매일 출석하면 선물이 있어요", "철수"), (L("title"), L("tip_00"), L("man_name_00")));
		// The exit popup opened by Escape has a localized title as well.
		Do("key Escape", "wait 1");
		Assert.Contains("txtTitle: 종료", Screen());

		// French, like other languages without their own texts, gets the English ones.
		Start(() => Application.systemLanguage = SystemLanguage.French);
		Assert.Equal(("She is waiting", "Check in daily for gifts", "Chulsoo"), (L("title"), L("tip_00"), L("man_name_00")));
		Do("key Escape", "wait 1");
		Assert.Contains("txtTitle: Exit", Screen());
	}

	[Fact]
	public void TalkShowsTextAndIntroTypesLinesToTheEnd()
	{
		// Words after the method name are passed as the line to show.
		Do("click TalkPanel Show Hello there");
		Assert.True(TalkPanel.Instance.Visible);
		Assert.Equal("Hello there", TalkPanel.Instance.txtTalk.text);

		Do("click IntroPanel Show");
		string typed = IntroPanel.Instance.talks[0].txtTalk.text, line = L("intro_talk_00");
		// Right after opening, the first intro line is only partly typed: a non-empty, strict
		// prefix of the full text. The start button stays hidden until typing ends.
		Assert.True(typed.Length > 0 && typed.Length < line.Length && line.StartsWith(typed));
		Assert.False(IntroPanel.Instance.btnStart.activeSelf);

		// Five seconds is enough for the third line to finish typing and for the start button to
		// appear.
		Do("wait 5");
		Assert.Equal(L("intro_talk_02"), IntroPanel.Instance.talks[2].txtTalk.text);
		Assert.True(IntroPanel.Instance.btnStart.activeSelf);
	}

	[Fact]
	public void AchievementReportPostsAndErrorComesBack()
	{
		int id = 0;
		WWW answer = null;
		// Records the request id and the response of the report as it comes back.
		HttpHelper.Instance.OnHttpRequest += (i, www) => { id = i; answer = www; };
		// Row 32 sends the achievement report, and the notice shows the local player name.
		Do("click UIOptionListItem(Clone)#32 Click");
		Assert.Equal("local-player", UINotice.Instance.txtNotice.text);
		// Steps game time 2 seconds at a time until the response arrives or 40 real seconds pass.
		for (Stopwatch watch = Stopwatch.StartNew(); answer == null && watch.Elapsed.TotalSeconds < 40;)
			Do("wait 2");

		// The report is request 3, posted to the event tracking path, and its response carries an
		// error.
		Assert.Equal(3, id);
		Assert.EndsWith("/track/event", answer.url);
		Assert.NotNull(answer.error);
	}
}
