/*
 * Checks the play screen by tapping, gesturing and waiting through host commands, then reading the
 * girl manager, the drop pool, the heart panel and the timers. Clear taps the current girl until
 * DateCount rises, and Boss sets the stage count one short so that a clear brings the boss. Most
 * tests build on these two helpers. The numbers in the asserts come from the balancing listed on
 * the class.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The play screen: girls and men, the boss, drops, the heart gauge, timers, the love point display.
/// Values from data/Level balancing: hp 10, boss_hp 100, reward 2, boss_reward 20, boss_time 30; tap damage 1.
/// </summary>
public class PlayTests : SceneTest
{
	static GirlManager Girls { get { return GirlManager.Instance; } }

	/// <summary>Taps the current girl until she is dated (DateCount rises).</summary>
	void Clear()
	{
		int dates = AppData.DateCount;
		// 300 taps is well above the 100 hp a boss has at 1 damage a tap, so any girl can be
		// cleared within the cap.
		for (int i = 0; i < 300 && AppData.DateCount == dates; i++)
			Do("tap");
		Assert.Equal(dates + 1, AppData.DateCount);
	}

	/// <summary>Clears one girl short of the boss stage, so the boss comes.</summary>
	Girl Boss()
	{
		// One clear raises StageCount to BossIndex, which brings the boss on.
		AppData.StageCount = Girls.BossIndex - 1;
		Clear();
		return Girls.Current;
	}

	static Girl Man()
	{
		// Takes the first child under the men's holder as the man under test.
		return Girls.tmMans.GetChild(0).GetComponent<Girl>();
	}

	/// <summary>The drops now on screen.</summary>
	static List<UIDropObject> Drops()
	{
		// Without the include-inactive flag, GetComponentsInChildren skips inactive objects, so
		// drops returned to the pool are not counted.
		return HeartPool.Instance.GetComponentsInChildren<UIDropObject>().ToList();
	}

	[Fact]
	public void TapLowersHpAndClearingBringsTheNextGirl()
	{
		Girl girl = Girls.Current;
		Assert.Equal(10, girl.HP);
		Do("tap");
		Assert.Equal(10 - AppData.AttackPoint, girl.HP);
		Assert.Contains("Damage: 1", Screen());

		Clear();
		Assert.Equal(0, girl.HP);
		Assert.NotSame(girl, Girls.Current);
		Assert.True(Girls.Current.CanAttack);
		Assert.Equal(1, AppData.StageCount);
		Assert.Equal(1, AppData.GetGirlMeet(girl.Index));
		// An ordinary clear drops one heart worth the level reward of 2.
		Assert.Equal(2, Assert.IsType<UIHeart>(Drops().Single()).DatePoint);
		// The next girl's index is saved, so a restart resumes with her.
		Assert.Equal(Girls.Current.Index, UserDataManager.GetInt("key_last_girl"));
		Do("wait 0.5");
		// The cleared girl is hidden half a second later.
		Assert.False(girl.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("shake")]
	[InlineData("drag")]
	public void ManSentAwayLeavesWithSuccess(string gesture)
	{
		// Saving the man as the last girl makes the restart open with him.
		UserDataManager.SetInt("key_last_girl", Man().Index);
		Start();
		Girl man = Man();
		Assert.Same(man, Girls.Current);

		// Either gesture counts as a date, with the same stage count, meeting and heart as a
		// tapped clear.
		Do(gesture);
		Assert.NotSame(man, Girls.Current);
		Assert.Equal(1, AppData.StageCount);
		Assert.Equal(1, AppData.DateCount);
		Assert.Equal(1, AppData.GetGirlMeet(man.Index));
		Assert.Equal(2, Assert.IsType<UIHeart>(Drops().Single()).DatePoint);
	}

	[Fact]
	public void BossWonFirstTryPaysBossRewardMarksAlbumAndLevelsUp()
	{
		Girl boss = Boss();
		Assert.True(BossEffect.Instance.IsShowing);
		// The boss is the girl at index Level mod 31.
		Assert.Same(Girls.GetGirl(AppData.Level % 31), boss);
		Assert.True(Girls.IsBoss);
		Assert.Equal(100, boss.HP);
		Assert.Equal(30f, boss.TimeLimit);
		Assert.Equal(0, AppData.GetGirlClear(boss.Index));

		// Waits out the boss effect before tapping.
		Do("wait 6");
		double point = AppData.DatePoint;
		Clear();
		Assert.Equal(1, AppData.GetGirlClear(boss.Index));
		Assert.Equal(1, AppData.Level);
		Assert.Equal(0, AppData.StageCount);
		Assert.True(NextLevelPanel.Instance.Visible);
		Assert.Equal("Lv.2", NextLevelPanel.Instance.txtLevel.text);
		// After the boss, ordinary girls have no time limit (0).
		Assert.Equal(0f, Girls.Current.TimeLimit);
		// The boss drop is left unclicked and pays its 20 by itself.
		Do("wait 6");
		Assert.Equal(point + 20, AppData.DatePoint);
	}

	[Fact]
	public void DropsPayWhenClickedOrAfterAWhileAndGoBackToThePool()
	{
		Clear();
		UIDropObject heart = Drops().Single();
		double point = AppData.DatePoint;
		// A clicked heart pays its 2 and is back in the pool half a second later.
		Do("click UIHeart(Clone) OnClick", "wait 0.5");
		Assert.Equal(point + 2, AppData.DatePoint);
		Assert.Empty(Drops());

		Clear();
		// The next clear reuses the same pooled heart object.
		Assert.Same(heart, Drops().Single());
		HeartPool.Instance.Spawn(typeof(UICoin));
		int coin = AppData.Coin;
		// Left alone for six seconds, both drops pay themselves: 2 from the heart and 1 coin.
		Do("wait 6");
		Assert.Equal(point + 4, AppData.DatePoint);
		Assert.Equal(coin + 1, AppData.Coin);
		Assert.Empty(Drops());
	}

	[Fact]
	public void HeartGaugeFillsWithTimeAndCollectPaysIt()
	{
		HeartPanel panel = HeartPanel.Instance;
		Do("wait 1");
		// On a new save the gauge is full one second after start, and collecting it pays 100.
		Assert.Equal(1f, panel.gauge.value);
		Do("click HeartPanel Collect");
		Assert.Equal(100, AppData.DatePoint);
		Assert.Equal(0f, panel.gauge.value);

		Do("wait 40");
		// 40 seconds refill about 0.4, so an empty gauge takes about 100 seconds to fill.
		Assert.InRange(panel.gauge.value, 0.39f, 0.4f);
		double gain = panel.gauge.value * 100;
		Do("click HeartPanel Collect");
		// Collecting pays the gauge fraction times 100, compared to three decimals.
		Assert.Equal(100 + gain, AppData.DatePoint, 3);
		Assert.Equal("0/\n100", panel.txtHeart.text);

		Do("wait 150");
		Assert.Equal(1f, panel.gauge.value);
		Assert.Equal("100/\n100", panel.txtHeart.text);
	}

	[Fact]
	public void BonusTimerDropsFifteenCoinsAfterTenMinutes()
	{
		// The timer shows after the romance list first closes.
		Do("click ProposalPanel Show", "click ProposalPanel Hide", "wait 599", "click UIBonusTimer OnClick");
		// At 599 seconds the timer has not run out, so a click drops nothing.
		Assert.Empty(Drops());
		Assert.True(UIBonusTimer.Instance.Visible);

		// Past 600 seconds a click drops 15 coins and hides the timer, and six seconds later they
		// have paid themselves.
		Do("wait 2", "click UIBonusTimer OnClick");
		Assert.Equal(15, Drops().OfType<UICoin>().Count());
		Assert.False(UIBonusTimer.Instance.Visible);
		int coin = AppData.Coin;
		Do("wait 6");
		Assert.Equal(coin + 15, AppData.Coin);
	}

	[Fact]
	public void SixtyNineMinutesOfPlayGiveGirl30HerOutfit()
	{
		// 68 minutes were played in an earlier session.
		AppData.UpdatePlayTime(UINewGirlTimer.INTERVAL - 60);
		// The restart reads the saved play time, leaving 60 seconds on the timer: girl 30 is still
		// 0 at 58 seconds and gets clear state 2 at 60.
		Start();
		Assert.True(UINewGirlTimer.Instance.Visible);
		Do("wait 58");
		Assert.Equal(0, AppData.GetGirlClear(30));
		Assert.True(UINewGirlTimer.Instance.Visible);
		Do("wait 2");
		Assert.Equal(2, AppData.GetGirlClear(30));
		Assert.False(UINewGirlTimer.Instance.Visible);
	}

	[Fact]
	public void LovePointDisplayUsesMetricPrefixAndCountsOnlyGains()
	{
		AppData.DatePoint = 1234567;
		Assert.Contains("txtPoint: 1.23M", Screen());
		// Only increases add to the total. Dropping to 1000 leaves it unchanged, and rising to
		// 1500 adds 500, giving 1235067.
		Assert.Equal(1234567, AppData.TotalDatePoint);
		AppData.DatePoint = 1000;
		Assert.Contains("txtPoint: 1k", Screen());
		Assert.Equal(1234567, AppData.TotalDatePoint);
		AppData.DatePoint = 1500;
		Assert.Equal(1235067, AppData.TotalDatePoint);
	}

	[Fact]
	public void GlobalManagerCheckMakesOneFromItsPrefab()
	{
		// Check makes one object named GlobalManager. After a second Check and renaming the first,
		// nothing else has that name, so no second one was made.
		Assert.Null(GameObject.Find("GlobalManager"));
		Do("click GlobalManager Check");
		GameObject made = GameObject.Find("GlobalManager");
		Assert.NotNull(made.GetComponent<GlobalManager>());
		Do("click GlobalManager Check");
		made.name = "first";
		Assert.Null(GameObject.Find("GlobalManager"));
	}

	[Fact]
	public void BossLossLetsOrdinaryGirlsComeThenTheBossAgain()
	{
		Girl boss = Boss();
		// 35 seconds outlasts the boss's 30-second limit, so the fight is lost.
		Do("wait 35");
		Assert.True(Girls.IsBossFailed);
		Assert.NotSame(boss, Girls.Current);
		Assert.Equal(10, Girls.Current.HP);

		Clear();
		// Clears while the boss is failed leave the stage count at the boss index and pay the
		// ordinary heart.
		Assert.Equal(Girls.BossIndex, AppData.StageCount);
		Assert.Equal(2, ((UIHeart)Drops().Single()).DatePoint);
		Assert.Equal(0, AppData.GetGirlClear(boss.Index));
		Assert.True(Girls.IsBossFailed);

		// About 31 more seconds end the failed state, and the boss returns at full hp.
		Do("wait 31");
		Assert.False(Girls.IsBossFailed);
		Assert.Same(boss, Girls.Current);
		Assert.Equal(100, boss.HP);
	}
}
