/*
 * Developer menu: a list panel with one cell per OPTION entry. Tapping a cell passes its index to
 * OnOptionHandler, which runs a debug action such as re-reading data sheets, granting currencies,
 * changing the level, showing ads or wiping saved prefs. Awake builds the cells through UpdateData
 * and then collects the skill buttons under tmSkills so that option 10 can reset their cooldowns.
 * Cell index, label position and switch case must stay aligned.
 */
using UnityEngine;
using UnityEngine.UI;

public class DevPanel : ListPanel<UIOptionListItem>
{
	public static DevPanel Instance { get; private set; }
	public Transform tmSkills;
	private UISkillButton[] skills;

	/// <summary>
	/// Labels are in display order, and a label's array position is the index the handler receives,
	/// so inserting or reordering entries shifts which action each button runs.
	/// </summary>
	private static string[] OPTION = new string[]{ //0
												  "exit", 
												  //1
												  "sync_common",
												  //2
												  "sync_skill",
												  //3
												  "sync_item",
												  //4
												  "sync_localization",
												  //5
												  "sync_girl",
												  //6
												  "sync_level_balancing",
												  //7
                										  "delete_all_data",
                                                  //8
                                                  "DOUBLE LOVEPOINT",
                                                  //9
                                                  "GET 10 TICKETS",
                                                  //10
                                                  "RESET SKILL COOLTIME",
                                                  //11
                                                  "NEXT LEVEL",
                                                  //12
                                                  "GET 10 DIAMONDS",
                                                  //13
                                                  "USE NOTE",
                                                  //14
                                                  "GET 10 COINS",
                                                  //15
                                                  "REBIRTH",
                                                  //16
                                                  "GEN 10 HEARTS",
                                                  //17
                                                  "PREV LEVEL",
                                                  //18
                                                  "TAKE SCREENSHOT",
                                                  //19
                                                  "SAVE GAME",
                                                  //20
                                                  "LOAD GAME",
                                                  //21
                                                  "SHOW SAVED GAME",
                                                  //22
                                                  "SHOW ADPOPCORN",
                                                  //23
                                                  "SHOW TNK",
                                                  //24
                                                  "SHOW ADCOLONY",
                                                  //25
                                                  "SHOW ADMOB",
                                                  //26
                                                  "HIDE ADMOB",
                                                  //27
                                                  "SHOW TNK EXIT",
                                                  //28
                                                  "SHOW TNK FULL",
                                                  //29
                                                  "SHOW CAULY FULL",
                                                  //30
                                                  "SEND TAG",
                                                  //31
                                                  "SHOW EVENT BIKINI POPUP",
                                                  //32
                                                  "SEND INDIEGO",
                                                  //33
                                                  "UNLOCK ACHIVEMENT 10000",
                                                  //34
                                                  "MadPig Banner",
                                                  //35
                                                  "NEXT 100 LEVEL",
                                                  //36
                                                  "PREV 100 LEVEL",
                                                  //37
                                                  "MADPIG INIT FULL BANNER",
                                                  //38
                                                  "MADPIG SHOW FULL BANNER"
	};

	/// <summary>
	/// The cell count reported to the base list; UpdateData sets it from OPTION.Length before the
	/// cells are created.
	/// </summary>
	private int itemCount;

	
	public override int NumberOfCells()
	{
		return itemCount;
	}

	public override void UpdateCell(int index)
	{
		// OPTION[index] is read directly, so index has to stay below itemCount, which equals
		// OPTION.Length.
		cells[index].UpdateData( index, OPTION[index], OnOptionHandler);
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;

		// Cells are created here, before skills is filled; case 10 reads skills only on a later
		// tap.
		UpdateData();

		// Only buttons already under tmSkills at Awake are captured, so buttons added later are
		// not reset by option 10.
		skills = tmSkills.GetComponentsInChildren<UISkillButton>();
	}

	private void UpdateData()
	{
		itemCount = OPTION.Length;
		Create(itemCount);
	}

	void OnOptionHandler(int index)
	{
		switch(index)
		{
		//0
		case 0:
			Application.Quit();
			break;
		//1
		case 1:
		//2
		case 2:
		//3
		case 3:
		//4
		case 4:
		//5
		case 5:
		//6
		case 6:
			// Options 1 to 6 map to docs[0] through docs[5], e.g. option 4 reads docs[3]. After
			// the fetch, the localization and the game, skill and gift panels reload so they show
			// the new data.
			GoogleDocReader.RetivePublicSheetData(GoogleDocConnectorSettings.Instance.docs[index - 1], false);
			
			GoogleDocsLocalization.Instance.UpdateData();
			GamePanel.Instance.UpdateData();
			SkillPanel.Instance.UpdateData();
			GiftPanel.Instance.UpdateData();
			break;
        case 7:
            //Delete All Data 
            DeleteAll();
            break;

        case 8:
            // Adding the value to itself doubles it, e.g. 150 becomes 300, while 0 stays 0.
            AppData.DatePoint = AppData.DatePoint + AppData.DatePoint;
            break;
	    case 9:
            AppData.Ticket = AppData.Ticket + 10;
	        break;
	    case 10:
            // Resets each button collected in Awake, and does nothing if none were found under
            // tmSkills.
            foreach (UISkillButton skill in skills)
            {
                skill.ResetCooltime();
            }
	        break;
	    case 11:
            // Level has no upper bound here; cases 17 and 36 clamp only on the way down.
            AppData.Level += 1;
	        break;
	    case 12:
            AppData.Gem = AppData.Gem + 10;
	        break;
	    case 13:
	        GamePanel.Instance.OnBtnNote();
	        break;
	    case 14:
            AppData.Coin = AppData.Coin + 10;
            break;
	    case 15:
	        RebirthPopup.Instance.Show();
	        break;
        case 16:
            // Spawns ten hearts, each given the current girl's Bonus divided by 1000, e.g. a Bonus
            // of 500 gives 0.5 per heart.
            for (int i = 0; i < 10; i++)
            {
                HeartPool.Instance.Spawn(DataManager.Girl.Bonus * (1f/1000f));
            }
            break;
	    case 17:
            // Stops at level 0, the first level.
            AppData.Level = Mathf.Max(0, AppData.Level - 1);
	        break;
	    case 18:
	        // The file name is fixed, so each capture replaces the previous one.
	        Application.CaptureScreenshot("screenshot.png");
	        break;
	    case 19:
	        break;
	    case 20:
            break;
        case 21:
	        SA_Singleton<GooglePlaySavedGamesManager>.instance.ShowSavedGamesUI("See My Saves", 1, true, true);
	        break;
        case 22:
            IgaworksManager.Offerwall();
	        break;
        case 23:
	        break;
        case 24:
            AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
	        break;
        case 25:
            // Cases 25 and 26 act on the same bottom banner, one showing it and the other hiding
            // it.
            AdMob.Instance.BannerBottom.Show();
	        break;
        case 26:
	        AdMob.Instance.BannerBottom.Hide();
	        break;
        case 27:
	        break;
        case 28:
            break;
        case 29:
	        break;
        case 30:
	        OneSignal.SendTag("type", "test");
	        break;
        case 31:
	        EventPopup.Instance.Show("thekingoflove_bikini_gem_99");
	        break;
		case 32:
            // Reports the first ACHIVEMENT_DATE entry for the signed-in Google Play player, then
            // shows that player id in a notice.
            MissionHelper.GetInstance().sendAchivement(SA_Singleton<GooglePlayManager>.instance.player.playerId, "com.norsazo.thekingoflove", AppData.ACHIVEMENT_DATE[0]);
            UINotice.Instance.Show(SA_Singleton<GooglePlayManager>.instance.player.playerId);

            break;
        case 33:
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(AppData.ACHIVEMENT_DATE[2]);
	        break;
        case 34:
	        break;
        case 35:
            AppData.Level += 100;
            break;
        case 36:
            // Unlike case 17, which stops at 0, this clamps to 1, e.g. level 40 drops to -60 and
            // is then raised to 1.
            AppData.Level -= 100;
            if (AppData.Level < 1)
            {
                AppData.Level = 1;
            }
            break;
        case 37:
            break;
        case 38:
            break;
	    }
	}

    /// <summary>
    /// Clears every PlayerPrefs key and then quits, so the next launch starts with no saved data.
    /// </summary>
    private void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
        Application.Quit();
    }
}
