/*
 * Exercises the skill list, the skill buttons, rebirth, history and the album through host
 * commands. Most tests use StartWith to restart with the tutorial marked done and chosen values
 * saved. Skill costs follow Sum: going from level l to l+1 costs 10 times 1.1 to the power l, so a
 * multi-level buy costs the sum over the levels it passes. The first test instead runs the
 * tutorial path from a new save.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests : SceneTest
{
	/// <summary>
	/// Prefix for addressing a skill row; the row's clone index is appended to it.
	/// </summary>
	const string ROW = "UISkillListItem(Clone)#";

	/// <summary>The skill list's rows (the hidden template left out).</summary>
	static UISkillListItem[] Rows()
	{
		// Inactive rows are included so that locked rows count. The first match is the template
		// and is skipped, so index 0 is the first real row.
		return SkillPanel.Instance.GetComponentsInChildren<UISkillListItem>(true).Skip(1).ToArray();
	}

	/// <summary>Restarts with the tutorial over and the given values saved.</summary>
	void StartWith(Action set)
	{
		// Marking the tutorial done keeps its hand hints and gating out of these tests.
		UserDataManager.SetInt("key_tutorial", (int)AppData.eTutorial.TutorialEnd);
		set();
		Start();
	}

	/// <summary>Hearts a tap drops under Kissing power at level 1: 1 LP per tap times its 10.5%.</summary>
	static int KissHearts()
	{
		// Compares with a tolerance, because 0.105 cannot be held exactly in a double.
		return HeartPool.Instance.GetComponentsInChildren<UIHeart>().Count(h => Math.Abs(h.DatePoint - 0.105) < 1e-6);
	}

	static double Sum(int from, int count)
	{
		// Total cost of levels from through from+count-1. For example, Sum(0, 1) is 10, the price
		// of the first upgrade.
		return Enumerable.Range(from, count).Sum(l => 10 * Math.Pow(1.1, l));
	}

	[Fact]
	public void SkillListUpgradesSpendLovePointsAndEndTutorial()
	{
		// With zero love points, the tutorial's first upgrade click does nothing: level stays 0,
		// the hand stays, and only one row is shown.
		Do("click btnMenu0 OnClick", "wait 0.5", "click btnUpgrade0#1 Upgrade");
		Assert.True(SkillPanel.Instance.Visible);
		Assert.True(SkillPanel.Instance.hand.gameObject.activeInHierarchy);
		Assert.False(Rows()[1].gameObject.activeSelf);
		Assert.Equal(0, AppData.SkillLevel[0]);

		// Love points rising with the list open enable the row's button.
		AppData.DatePoint = 1e7;
		Do("click btnUpgrade0#1 Upgrade");
		Assert.Equal(1, AppData.SkillLevel[0]);
		// Going from level 0 to 1 costs 10.
		Assert.Equal(1e7 - 10, AppData.DatePoint, 1e-6);
		Assert.False(SkillPanel.Instance.hand.gameObject.activeInHierarchy);
		Assert.False(GamePanel.Instance.hands[0].activeSelf);
		Assert.Equal((int)AppData.eTutorial.TutorialEnd, UserDataManager.GetInt("key_tutorial", 0));
		Assert.True(Rows().All(r => r.gameObject.activeSelf));
		// Upgrading ends the tutorial and shows every row. Row 1 stays gated until row 0 reaches
		// level 10.
		Assert.Equal("Needs Charm Lv.10", Rows()[1].txtUpgrade.text);

		// Holding the pointer down reveals the x10 and x100 buttons.
		Do("wait 0.3", "click " + ROW + "0 Upgrade", "click " + ROW + "0 OnPointDown", "wait 0.7");
		Assert.True(Rows()[0].btnUpgrade[1].gameObject.activeSelf);
		Assert.True(Rows()[0].btnUpgrade[2].gameObject.activeSelf);
		double before = AppData.DatePoint;
		Do("click " + ROW + "0 OnPointUp", "click " + ROW + "0 Upgrade 10");
		// From level 2, ten more levels reach 12 at the cost of levels 2 through 11.
		Assert.Equal(12, AppData.SkillLevel[0]);
		Assert.Equal(before - Sum(2, 10), AppData.DatePoint, 1e-3);
		// Level 12 passes the Lv.10 gate, so row 1 can now be unlocked.
		Assert.Equal("Unlock", Rows()[1].txtUpgrade.text);
		Assert.True(Rows()[1].btnUpgrade[0].interactable);
		Assert.Equal("Needs Charm Lv.25", Rows()[2].txtUpgrade.text);

		before = AppData.DatePoint;
		Do("click " + ROW + "0 Upgrade 100");
		Assert.Equal(112, AppData.SkillLevel[0]);
		Assert.Equal("Lv.112", Rows()[0].txtLevel.text);
		// The tolerance is looser because the sum over 100 levels is large.
		Assert.Equal(before - Sum(12, 100), AppData.DatePoint, 1e-1);
		Assert.Equal("1M LP", Rows()[5].txtPrice[0].text);
		Assert.Equal("Needs Charm Lv.150", Rows()[6].txtUpgrade.text);
	}

	[Fact]
	public void SkillButtonsRunForTheirDurationThenCoolDown()
	{
		StartWith(() => { AppData.SkillLevel[1] = 1; AppData.SkillLevel[2] = 1; });
		int dates = AppData.DateCount;
		// Holding a touch lets the skill tap by itself, so dates rise without tap commands.
		EngineHost.SetTouch(Vector2.zero, TouchPhase.Stationary);
		Do("click btnSkill0 OnBtnSkill", "wait 2");
		Assert.True(SkillManager.Instance.IsActivated(0));
		Assert.True(AppData.DateCount > dates, "Obsession taps while the touch is held");
		Assert.Equal(1, AppData.GetSkillCount(0));
		EngineHost.ClearTouches();

		// After 31 seconds in all, skill 0 has ended, and a press during its cooldown is refused.
		Do("wait 29");
		Assert.False(SkillManager.Instance.IsActivated(0));
		Do("click btnSkill0 OnBtnSkill");
		Assert.False(SkillManager.Instance.IsActivated(0));
		Do("click btnSkill1 OnBtnSkill");
		Assert.True(SkillManager.Instance.IsActivated(1));
		// While skill 1 runs, each tap also drops a heart worth 0.105.
		int hearts = KissHearts();
		Do("tap");
		Assert.Equal(hearts + 1, KissHearts());

		// ResetCooltime lets the skill be started again at once.
		Do("click btnSkill0 ResetCooltime", "wait 0.2", "click btnSkill0 OnBtnSkill");
		Assert.True(SkillManager.Instance.IsActivated(0));

		// A press refused while the skill still runs keeps the reset cooldown.
		Do("click btnSkill0 ResetCooltime", "wait 0.2", "click btnSkill0 OnBtnSkill", "wait 31");
		// The press refused during the run left the cooldown reset, so the skill can start again
		// once it ends.
		Assert.False(SkillManager.Instance.IsActivated(0));
		Do("click btnSkill0 OnBtnSkill");
		Assert.True(SkillManager.Instance.IsActivated(0));
	}

	[Fact]
	public void RebirthResetsProgressAndGrantsStoryGirl()
	{
		StartWith(() =>
		{
			AppData.Level = 30; AppData.StageCount = 3; AppData.DatePoint = 5000; AppData.Coin = 7;
			AppData.SkillLevel[0] = 150; AppData.SkillLevel[1] = 4; AppData.ItemLevel[0] = 2;
		});
		// Row 6 is rebirth, gated at charm level 150, which the saved level 150 meets.
		Do("click btnMenu0 OnClick", "wait 0.5", "click " + ROW + "6 Upgrade", "wait 0.5");
		Assert.True(RebirthPopup.Instance.Visible);

		Do("click RebirthPopup OnBtnOK", "wait 2");
		Assert.Equal(1, AppData.Rebirth);
		Assert.Equal(0, AppData.Level);
		// LevelMax keeps the highest level reached before the reset.
		Assert.Equal(30, AppData.LevelMax);
		Assert.Equal(0, AppData.StageCount);
		Assert.Equal(0, AppData.DatePoint);
		Assert.Equal(0, AppData.SkillLevel[0] + AppData.SkillLevel[1] + AppData.ItemLevel[0]);
		// Coins are kept through rebirth.
		Assert.Equal(7, AppData.Coin);
		Assert.False(SkillPanel.Instance.Visible);
		Assert.True(RebirthPanel.Instance.Visible);
		Assert.NotEqual(0, AppData.ManName);
		Assert.Equal(GoogleDocsLocalization.Instance.Get(string.Format("man_name_{0:00}", AppData.ManName)), RebirthPanel.Instance.txtDesc[0].text);
		// The man's name shown is one of two possible localized names.
		Assert.Contains(RebirthPanel.Instance.txtDesc[0].text, new[] { "Minsu", "Youngho" });

		Do("click RebirthPanel OnBtnGo", "wait 2");
		Assert.False(RebirthPanel.Instance.Visible);
		// The first rebirth grants story girl 26 at level 1, leaves 27 locked, opens her panel,
		// and sets tickets to 2.
		Assert.Equal(1, AppData.RealAlbum[26]);
		Assert.Equal(1, AppData.RealLevel[26]);
		Assert.Equal(0, AppData.RealAlbum[27]);
		Assert.True(RealGirlPanel.Instance.Visible);
		Assert.Equal(GirlManager.Instance.GetRealGirl(26).Name, RealGirlPanel.Instance.txtName.text);
		Assert.Equal(2, AppData.Ticket);

		// Her effect (20 in the sheet, a percent) raises each tap's damage from 1 to 1.2.
		Girl girl = GirlManager.Instance.Current;
		double hp = girl.HP;
		Do("tap");
		Assert.Equal(hp - 1.2, girl.HP, 5);
	}

	[Fact]
	public void HistoryShowsOneRowPerTenLevelsReached()
	{
		// Level is set to 35 and then back to 2. History keeps a row for each tenth level ever
		// reached, so 10, 20 and 30 still show.
		StartWith(() => { AppData.Level = 35; AppData.Level = 2; });
		Do("click HistoryPanel Show", "wait 0.5");
		UIHistoryListItem[] rows = HistoryPanel.Instance.GetComponentsInChildren<UIHistoryListItem>();
		Assert.Equal(new[] { "Lv.10", "Lv.20", "Lv.30" }, rows.Select(r => r.txtLevel.text));
		Assert.Equal("Chaewon", rows[0].txtName.text);
	}

	[Fact]
	public void AlbumShowsOwnedGirlsInColourAndRevealsThem()
	{
		StartWith(() => { AppData.RealAlbum[3] = 1; AppData.RealAlbum[21] = 1; });
		Do("click AlbumPopup Show", "wait 0.5");
		UIAlbumItem[] items = AlbumPopup.Instance.tmGrid.GetComponentsInChildren<UIAlbumItem>();
		Assert.Equal(Color.white, items[3].imgGirl.color);
		// Girls not owned are drawn black at half alpha.
		Assert.Equal((Color)new Color32(0, 0, 0, 128), items[4].imgGirl.color);
		Assert.Equal("Received", items[21].txtGoal.text);
		Assert.True(items[21].imgBar.activeSelf);
		// Locked girls show the goal that unlocks them.
		Assert.Equal("Level 100", items[22].txtGoal.text);
		Assert.Equal("Rebirth 5", items[27].txtGoal.text);

		// Clicking a girl not owned opens nothing.
		Do("click UIAlbumItem4 OnClick");
		Assert.False(RealGirlPanel.Instance.Visible);
		Do("click UIAlbumItem3 OnClick");
		Assert.True(RealGirlPanel.Instance.Visible);
		Assert.Equal("Yeoreum", RealGirlPanel.Instance.txtName.text);
	}

	[Fact]
	public void MenuButtonsOpenPanelsBehindTheirGates()
	{
		Do("click btnMenu0 OnClick", "wait 0.5");
		Assert.Same(SkillPanel.Instance, GamePanel.Instance.Current);
		Assert.True(SkillPanel.Instance.Visible);

		// Both buttons are refused with a message.
		Do("click btnMenu1 OnClick", "click btnMenu2 OnClick");
		Assert.False(GiftPanel.Instance.Visible);
		Assert.False(ProposalPanel.Instance.Visible);
		Assert.Equal("Opens at level 5", UIMessage.Instance.txtMessage.text);

		// Having the price of item 0 in love points is what opens the gift list.
		AppData.DatePoint = DataManager.Item.Price(0);
		Do("click btnMenu1 OnClick", "wait 0.5");
		Assert.True(GiftPanel.Instance.Visible);
		Assert.False(SkillPanel.Instance.Visible);

		// Level 4 shows as level 5, which opens the proposal list.
		AppData.Level = 4;
		Do("click btnMenu2 OnClick", "wait 0.5");
		Assert.True(ProposalPanel.Instance.Visible);
		Do("click btnMenu3 OnClick", "wait 0.5");
		Assert.True(ShopPanel.Instance.Visible);
		Do("click btnMenu4 OnClick", "wait 0.5");
		Assert.True(RealPanel.Instance.Visible);
		// Opening a menu panel hides the previous one.
		Assert.False(ShopPanel.Instance.Visible);
	}
}
