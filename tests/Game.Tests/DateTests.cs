/*
 * Drives the date features through SceneTest's Do command strings, such as "click HighLowPanel
 * OnBtnGo" and "wait 3". Before that, it sets AppData and UserDataManager fields directly to reach
 * each case's state. Romance and Dice open the proposal panel or the dice game for one fixed girl,
 * and Roll plays a dice round and checks the shown total against the dice sprites. Gain turns one
 * command's DatePoint rise into a plain rate, and Joined checks that trip items sit on connected
 * cells.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Romance, the dice game, the trip puzzle, real girls and ads.</summary>
public class DateTests : SceneTest
{
	/// <summary>
	/// Girl index for every test; the "girl_03" name key, her profile row values and the
	/// "_bikini03" purchase all belong to it, so changing it means changing those.
	/// </summary>
	const int GIRL = 3;

	static string Loc(string key) { return GoogleDocsLocalization.Instance.Get(key); }

	/// <summary>Opens the romance list at level 5 and picks GIRL with that clear state and tickets.</summary>
	void Romance(int clear, int tickets)
	{
		AppData.Level = 4;
		AppData.SetGirlClear(GIRL, clear);
		AppData.Ticket = tickets;
		Do("click btnMenu2 OnClick", "wait 1", "click UIGirlThumbListItem(Clone)#" + GIRL + " OnClick");
	}

	/// <summary>Opens the dice game for GIRL and waits for its first round.</summary>
	HighLowPanel Dice(int clear = 1)
	{
		// Opens the panel directly, without the romance list or OnBtnGo, so no ticket is spent
		// here.
		UserDataManager.SelectedGirl = GIRL;
		AppData.SetGirlClear(GIRL, clear);
		Do("click HighLowPanel Show", "wait 5");
		return HighLowPanel.Instance;
	}

	/// <summary>Guesses high (1) or low (0); checks the faces (1..6) add up to the shown total and returns it.</summary>
	int Roll(int choice)
	{
		HighLowPanel hl = HighLowPanel.Instance;
		Do("click HighLowPanel OnBtnChoice " + choice, "wait 3");
		// Each face is the number after the last underscore of its sprite's name, so a sprite
		// named "dice_4" gives 4.
		int[] faces = hl.imgDice.Select(i => int.Parse(i.overrideSprite.name.Substring(i.overrideSprite.name.LastIndexOf('_') + 1))).ToArray();
		Assert.All(faces, f => Assert.InRange(f, 1, 6));
		int total = int.Parse(hl.txtHeartResult.text);
		Assert.Equal(total, faces.Sum());
		return total;
	}

	double Gain(string command)
	{
		double before = AppData.DatePoint;
		Do(command, "wait 4");
		// Dividing by the girl's Bonus gives the plain rate: points rising by 0.12 with a Bonus of
		// 2 give 0.06. Only the change made by this one command counts.
		return (AppData.DatePoint - before) / DataManager.Girl.Bonus;
	}

	/// <summary>
	/// Passing true keeps inactive cells in the array; the map test reads it row-major, with index
	/// n at row n / 5 and column n % 5.
	/// </summary>
	UITripCell[] Cells() { return TripPanel.Instance.cellGroup.GetComponentsInChildren<UITripCell>(true); }

	[Fact]
	public void DateRomanceGoShowsHerSheetRowSpendsTicketAndOpensDice()
	{
		Do("click btnMenu2 OnClick");
		Assert.False(ProposalPanel.Instance.Visible);
		AppData.AddGirlMeet(GIRL);
		AppData.AddGirlMeet(GIRL);
		Romance(1, 1);

		Assert.True(ProposalPanel.Instance.Visible);
		Assert.Equal(GIRL, UserDataManager.SelectedGirl);
		Assert.Equal(Loc("girl_03"), ProposalPanel.Instance.txtName.text);
		UIInfoItem[] rows = ProposalPanel.Instance.panelInfo.GetComponentsInChildren<UIInfoItem>();
		Assert.Equal(new[] { "23", "158cm", "AB", "04/06", "2", "0" }, rows.Select(r => r.txtContent.text));
		Assert.Equal(new[] { Loc("info_age"), Loc("meet"), Loc("trip") }, new[] { rows[0], rows[4], rows[5] }.Select(r => r.txtName.text));

		Do("click ProposalPanel OnBtnGo", "wait 3");
		Assert.Equal(0, AppData.Ticket);
		Assert.Equal("0", ProposalPanel.Instance.txtTicket.text);
		Assert.Equal("1", rows[5].txtContent.text);
		Assert.True(HighLowPanel.Instance.Visible);
	}

	/// <summary>
	/// At clear 0 the boss is not beaten, so Go is refused and the 5 tickets stay. Clear 1 costs a
	/// ticket, so with none Go is refused. Clear 2, with her outfit earned, hides the cost and
	/// opens the dice game with no tickets at all.
	/// </summary>
	[Theory]
	[InlineData(0, 5, 5, "clear_boss")]
	[InlineData(1, 0, 0, "not_enough_ticket")]
	[InlineData(2, 0, 0, null)]
	public void DateGoIsBlockedBeforeTheBossCostsATicketAtOneAndIsFreeWithHerOutfit(int clear, int tickets, int left, string message)
	{
		Romance(clear, tickets);
		Assert.Equal(clear != 2, ProposalPanel.Instance.objTicket.activeSelf);
		Assert.Equal(clear == 2 ? "O" : "X", ProposalPanel.Instance.txtBikini.text);
		Do("click ProposalPanel OnBtnGo");

		Assert.Equal(left, AppData.Ticket);
		Assert.Equal(message == null, HighLowPanel.Instance.Visible);
		if (message != null)
			Assert.Equal(Loc(message), UIMessage.Instance.txtMessage.text);
	}

	[Fact]
	public void DateDiceFourWinsPaidByCoinAdAndTicketClearHerOutfitAndPayTheRate()
	{
		// Upgrade 10 is the full upgrade, under which the level test expects every guess to win;
		// after each win the next round is bought with coins, an ad and a ticket in turn.
		AppData.HighLowUpgrade = 10;
		AppData.Coin = 5;
		AppData.Ticket = 1;
		HighLowPanel hl = Dice();

		Do("click HighLowPanel OnBtnChoice 1", "wait 3", "click HighLowPanel OnBtnCoin", "wait 4");
		Assert.Equal(0, AppData.Coin);
		Do("click HighLowPanel OnBtnChoice 0", "wait 3", "click HighLowPanel OnBtnAd", "click CommonPopup OnBtnOK", "wait 4");
		Assert.False(hl.btnAds.interactable);
		Do("click HighLowPanel OnBtnChoice 1", "wait 3", "click HighLowPanel OnBtnTicket", "wait 4");
		Assert.Equal(0, AppData.Ticket);
		Assert.Equal("1/9", hl.txtTicketCount.text);
		Do("click HighLowPanel OnBtnChoice 1", "wait 3");

		// The fourth win raises clear from 1 to 2; the 0.06 reward is written as 0.03 + 0.03, in
		// the same form as rateBase + 0.03 in the level test.
		Assert.Equal(2, AppData.GetGirlClear(GIRL));
		Assert.True(hl.panelReward.activeSelf);
		Assert.Equal(0.03 + 0.03, Gain("click HighLowPanel OnBtnReward"), 4);
		Assert.False(hl.Visible);
	}

	[Fact]
	public void DateDiceUpgradeGiveUpAdBonusReplayBikiniAndEvent()
	{
		AppData.Coin = 150;
		AppData.Ticket = 1;
		HighLowPanel hl = Dice();

		// The first upgrade costs 100 coins (150 down to 50); the second is refused because 50 are
		// too few, and both values stay unchanged.
		Do("click HighLowPanel OnBtnUpgrade", "click CommonPopup OnBtnOK");
		Assert.Equal(new[] { 50, 1 }, new[] { AppData.Coin, AppData.HighLowUpgrade });
		Do("click HighLowPanel OnBtnUpgrade", "click CommonPopup OnBtnOK");
		Assert.Equal(new[] { 50, 1 }, new[] { AppData.Coin, AppData.HighLowUpgrade });
		Assert.Equal(Loc("not_enough_coin"), UIMessage.Instance.txtMessage.text);

		// Only calls logged after this point are searched; the purchase stays unpaid, so clear
		// remains 1.
		int logged = PluginCalls.Log.Count;
		Do("click HighLowPanel OnBtnBikini");
		Assert.Equal(1, AppData.GetGirlClear(GIRL));
		Assert.Contains(PluginCalls.Log.Skip(logged), c => c.StartsWith("BillingManager.Purchase(") && c.EndsWith("_bikini03) unpaid"));
		Do("click HighLowPanel OnBtnEvent", "wait 1");
		Assert.True(EventPopup.Instance.Visible);
		Do("click EventPopup OnBtnCancel", "wait 1", "click HighLowPanel OnBtnBack", "click HighLowPanel OnBtnAdBonus");
		Assert.True(hl.panelReward.activeSelf);
		Assert.Equal(0.01 + 0.01, Gain("click HighLowPanel OnBtnReward"), 4);

		// With clear 2 the game offers a replay: a play spends the one ticket and hides btnPlay,
		// and a further play is refused.
		hl = Dice(2);
		Assert.True(hl.btnPlay.activeSelf);
		Do("click HighLowPanel OnBtnBikini");
		Assert.Equal("OFF", hl.txtBikini.text);
		Do("click HighLowPanel OnBtnPlay", "wait 3");
		Assert.Equal(0, AppData.Ticket);
		Assert.False(hl.btnPlay.activeSelf);
		Do("click HighLowPanel OnBtnPlay");
		Assert.Equal(Loc("not_enough_ticket"), UIMessage.Instance.txtMessage.text);
	}

	/// <summary>
	/// Level 48 gives a base rate of 0.03, level 49 gives 0.04 and level 59 gives 0.05; the reward
	/// adds 0.03, so level 49 expects 0.07.
	/// </summary>
	[Theory]
	[InlineData(48, 0.03)]
	[InlineData(49, 0.04)]
	[InlineData(59, 0.05)]
	public void DateDiceAtFullUpgradeAlwaysWinsAndTheRateBaseFollowsTheLevel(int level, double rateBase)
	{
		AppData.Level = level;
		AppData.HighLowUpgrade = 10;
		AppData.Coin = 1000000;
		Dice();
		Do("click HighLowPanel OnBtnUpgrade");
		Assert.False(CommonPopup.Instance.Visible);
		Assert.Equal(10, AppData.HighLowUpgrade);

		for (int round = 0; round < 4; round++)
		{
			if (round > 0)
				Do("click HighLowPanel OnBtnCoin", "wait 4");
			Assert.InRange(Roll(round % 2), round % 2 == 1 ? 11 : 3, round % 2 == 1 ? 18 : 10);
		}
		// Rounds 1 to 3 were each continued for 5 coins, 15 in all.
		Assert.Equal(1000000 - 15, AppData.Coin);
		Assert.Equal(rateBase + 0.03, Gain("click HighLowPanel OnBtnReward"), 4);
	}

	[Fact]
	public void DateDiceWithoutUpgradeWinsAndLosesAndAMissDropsTheRateToTheFloor()
	{
		AppData.Coin = 1000000;
		HighLowPanel hl = Dice();
		int wins = 0;
		// Plays until a loss after at least one win from round 8 on, capped at 40 rounds; a
		// finished game, shown by its reward panel, is reopened.
		for (int round = 0; ; round++)
		{
			Assert.True(round < 40);
			if (hl.panelReward.activeSelf)
				hl = Dice();
			else if (round > 0)
				Do("click HighLowPanel OnBtnCoin", "wait 4");
			int total = Roll(round % 2);
			Assert.InRange(total, 3, 18);
			// A total of 10 on a high guess is a loss, and so is 11 on a low guess.
			bool won = round % 2 == 1 ? total >= 11 : total <= 10;
			if (won)
				wins++;
			else if (wins > 0 && round >= 8)
				break;
		}

		Do("click HighLowPanel OnBtnBack");
		Assert.Equal(0.01, Gain("click HighLowPanel OnBtnReward"), 4);
	}

	[Fact]
	public void DateTripTriesRefillForAdOrCoinsAndFindingBothItemsPaysTheChosenBox()
	{
		AppData.Coin = 5;
		UserDataManager.SelectedGirl = GIRL;
		AppData.SetGirlClear(GIRL, 1);
		Do("click TripPanel Show", "wait 4");
		TripPanel trip = TripPanel.Instance;
		Assert.Equal(10, trip.Count);

		UITripCell[] empty = Cells().Where(c => c.Index < 0).ToArray(), hidden = Cells().Where(c => c.Index >= 0).ToArray();
		// Of the eleven empty cells tried, the first ten spend all 10 tries and the eleventh stays
		// shut, which shows the failed button; the map has 18 empty cells, so there are enough.
		foreach (UITripCell c in empty.Take(11))
			Do("click " + c.name + " Open");
		Assert.Equal(0, trip.Count);
		Assert.False(empty[10].Opened);
		Assert.True(trip.btnFailed.activeSelf);

		// The coin refill takes the 5 coins for 5 tries; the ad refill brings the count up to 10.
		Do("click TripPanel OnBtnCoin", "wait 1");
		Assert.Equal(new[] { 0, 5 }, new[] { AppData.Coin, trip.Count });
		Do("click TripPanel OnBtnAd", "click CommonPopup OnBtnOK", "wait 1");
		Assert.Equal(10, trip.Count);
		Assert.False(trip.btnFailed.activeSelf);

		// The outer boxes sit in their slots, x -225 and 225; box 0 keeps to the left while they
		// shuffle (the middle phase jitters all three within 20).
		trip.imgGiftBox[0].transform.localPosition = new Vector3(-225f, 0f, 0f);
		trip.imgGiftBox[2].transform.localPosition = new Vector3(225f, 0f, 0f);
		foreach (UITripCell c in hidden)
			Do("click " + c.name + " Open");
		Assert.True(trip.items.All(i => i.Clear));
		Assert.True(trip.btnGift.activeSelf);
		float right = float.MinValue;
		// Runs 300 steps of 0.02; right keeps the largest x that box 0 reaches, so the check needs
		// it to come within 20 of x 0 at some step yet never pass 20.
		for (int i = 0; i < 300; i++)
		{
			EngineHost.Run(0.02f, 0.02f);
			right = System.Math.Max(right, trip.imgGiftBox[0].transform.localPosition.x);
		}
		Assert.InRange(right, -20f, 20f);
		Do("click TripPanel OnBtnGift 2", "wait 3");
		Assert.True(trip.reward.activeSelf);

		// The box text is read before collecting: "FREE" gives her outfit, while a "LOVE POINT"
		// box pays 0.03 to 0.06 and leaves clear at 1.
		string shown = trip.txtGift[2].text;
		double gain = Gain("click TripPanel OnBtnReward");
		if (shown == "FREE")
			Assert.Equal(2, AppData.GetGirlClear(GIRL));
		else
		{
			Assert.StartsWith("LOVE POINT", shown);
			Assert.InRange(gain, 0.03, 0.06);
			Assert.Equal(1, AppData.GetGirlClear(GIRL));
		}
		Assert.False(trip.Visible);
	}

	[Fact]
	public void DateTripMapHidesTwoDifferentItemsOnFourAndThreeJoinedCells()
	{
		Do("click TripPanel Show");
		UITripCell[] cells = Cells();
		UITripItem[] items = TripPanel.Instance.items;
		Assert.Equal(25, cells.Length);
		Assert.NotEqual(items[0].Index, items[1].Index);
		Assert.Equal(18, cells.Count(c => c.Index == -1));
		for (int i = 0; i < 2; i++)
		{
			Assert.InRange(items[i].Index, 0, AppData.ItemCount - 1);
			List<int> at = Enumerable.Range(0, 25).Where(n => cells[n].Index == items[i].Index).ToList();
			Assert.Equal(4 - i, at.Count);
			Assert.True(Joined(at), "item " + i + " at " + string.Join(",", at));
			if (i == 0)
				Assert.True(at.Select(n => n % 5).Distinct().Count() == 1 || at.Select(n => n / 5).Distinct().Count() == 1);
		}
	}

	/// <summary>True when the cells (row-major on 5x5) are 4-connected.</summary>
	static bool Joined(List<int> at)
	{
		// Flood fill from the first cell, so an empty list throws at at[0]. Cells are neighbours
		// when they differ by 5 (a row apart) or by 1 within one row, so cells 4 and 5, the end of
		// row 0 and the start of row 1, are not joined.
		var seen = new HashSet<int> { at[0] };
		var todo = new Stack<int>(seen);
		while (todo.Count > 0)
		{
			int n = todo.Pop();
			foreach (int m in at)
				if (!seen.Contains(m) && (System.Math.Abs(m - n) == 5 || (System.Math.Abs(m - n) == 1 && m / 5 == n / 5)))
				{
					seen.Add(m);
					todo.Push(m);
				}
		}
		return seen.Count == at.Count;
	}

	[Fact]
	public void DateRealGirlBuyRevealsHerWithATicketUpgradeRaisesHerEffectSalvageRemovesHer()
	{
		AppData.Gem = 10;
		int tickets = AppData.Ticket;
		Do("click btnMenu4 OnClick", "wait 1", "click RealPanel OnBtnBuy", "wait 4");
		RealGirlData girl = GirlManager.Instance.GetRealGirl(0);
		Assert.Equal(10 - RealPanel.PRICE[0], AppData.Gem);
		Assert.Equal(new[] { 1, 0, 1 }, new[] { AppData.RealCount, AppData.RealSlot[0], AppData.RealLevel[0] });
		Assert.True(RealGirlPanel.Instance.Visible);
		Assert.Equal(girl.Name, RealGirlPanel.Instance.txtName.text);
		Assert.Equal(tickets + 1, AppData.Ticket);
		Assert.Equal(RealPanel.PRICE[1].ToString(), RealPanel.Instance.txtPrice.text);

		Do("click RealGirlPanel OnBtnGo", "wait 3", "click UIRealListItem(Clone) OnBtnUpgrade");
		// The buy left 9 gems, which holds only if PRICE[0] is 1; the upgrade to level 2 costs 2
		// more and gives an effect of 0.15.
		Assert.Equal(9 - 2, AppData.Gem);
		Assert.Equal(2, AppData.RealLevel[0]);
		Assert.Equal(0.15f, GirlManager.Instance.GetRealGirlEffect(0), 4);

		Do("click UIRealListItem(Clone) OnBtnSalvage", "wait 1");
		Assert.True(RealGirlPopup.Instance.Visible);
		Do("click RealGirlPopup OnBtnOK", "wait 1");
		Assert.Equal(new[] { 0, 0, 1 }, new[] { AppData.RealCount, AppData.RealLevel[0], AppData.RealAlbum[0] });
		Assert.Equal(0f, GirlManager.Instance.GetRealGirlEffect(0));
	}

	[Fact]
	public void DateAdsEveryNetworkRunsTheRewardOnceAndTheBannerHides()
	{
		int runs = 0, counted = AppData.AdsCount, logged = PluginCalls.Log.Count;
		Assert.True(AdsManager.Instance.IsAvailable());
		// Six shows reach Unity ads, AdColony and Vungle twice each and run every reward, yet
		// AdsCount rises by only 4.
		for (int i = 0; i < 6; i++)
			AdsManager.Instance.Show(() => runs++);

		Assert.Equal(6, runs);
		Assert.Equal(2, Advertisement.Shown.Count);
		List<string> calls = PluginCalls.Log.Skip(logged).ToList();
		Assert.Equal(2, calls.Count(c => c.StartsWith("AdColony.ShowVideoAd")));
		Assert.Equal(2, calls.Count(c => c.StartsWith("Vungle.playAd")));
		Assert.Equal(counted + 4, AppData.AdsCount);

		// A skipped Unity ad gives no reward; the other two networks' still do.
		Advertisement.Answer = ShowResult.Skipped;
		// Three more shows reach each network once; only the skipped Unity ad gives no reward, so
		// runs ends at 8.
		for (int i = 0; i < 3; i++)
			AdsManager.Instance.Show(() => runs++);
		Assert.Equal(new[] { 8, 3 }, new[] { runs, Advertisement.Shown.Count });

		AdsManager.Instance.HideBottom();
		Assert.Equal("AdMob.BannerBottom.Hide", PluginCalls.Log.Last());
		Assert.False(GamePanel.Instance.imgBanner.gameObject.activeSelf);
	}
}
