using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved progress, each value under its own key through UserDataManager.
/// </summary>
public static class AppData
{
	/// <summary>
	/// Every saved key (array elements one by one), for the cloud backup.
	/// </summary>
	public static readonly List<string> Keys = new List<string> {
		"key_tutorial", "key_last_girl", "key_heart_total", "key_heart_last_collect", "key_play_time", "key_last_played_time"
	};

	private const int GIRL_COUNT = 31;
	private const int REAL_COUNT = 32;
	/// <summary>
	/// Level 69 (shown as 70) ends the PlayTime70 run.
	/// </summary>
	private const int LEVEL_70 = 69;

	public enum eTutorial
	{
		SkillSkillName, ProposalBtn, RomanceOpen, RomanceClear, LipService, GemInfo,
		FirstPlayReward = 14,
		/// <summary>
		/// Stored in key_tutorial once the main tutorial is over; past the highest index callers pass (21).
		/// </summary>
		TutorialEnd = 22
	}

	/// <summary>
	/// The real girl whose effect each skill button's cooltime and duration use (a "Real" sheet row - 2).
	/// </summary>
	public static class Real
	{
		public static readonly int[] SkillCooltime = { 2, 3, 4, 5, 6 };
		public static readonly int[] SkillDuration = { 7, 8, 9, 10, 11 };
	}

	/// <summary>
	/// Saved values indexed like an array; each element is saved when set.
	/// </summary>
	public class Saved<T>
	{
		private readonly string format;

		public Saved(string format, int length)
		{
			this.format = format;
			for (int i = 0; i < length; i++)
				Keys.Add(string.Format(format, i));
		}

		public T this[int index]
		{
			get { return UserDataManager.Get<T>(string.Format(format, index)); }
			set { UserDataManager.Set(string.Format(format, index), value); }
		}
	}

	public static readonly string[] ACHIVEMENT_DATE = { "achievement_date_10", "achievement_date_100", "achievement_date_1000", "achievement_date_10000" };
	public const string RichKingsURI = "http://link.example/";

	public static readonly Saved<int> SkillLevel = new Saved<int>("key_skill_level_{0}", 7);
	public static readonly Saved<long> SkillTime = new Saved<long>("key_skill_time_{0}", 5);
	public static readonly Saved<int> RealLevel = new Saved<int>("key_real_level_{0}", REAL_COUNT);
	public static readonly Saved<int> RealAlbum = new Saved<int>("key_real_album_{0}", REAL_COUNT);
	public static readonly Saved<int> RealSlot = new Saved<int>("key_real_slot_{0}", REAL_COUNT);
	public static readonly Saved<int> QuestLevel = new Saved<int>("key_quest_level_{0}", 16);
	public static readonly Saved<int> ItemLevel = new Saved<int>("key_item_level_{0}", 30);
	private static readonly Saved<int> skillCount = new Saved<int>("key_skill_count_{0}", 5);
	private static readonly Saved<bool> tutorial = new Saved<bool>("key_tutorial_{0}", (int)eTutorial.TutorialEnd);
	private static readonly Saved<int> girlClear = new Saved<int>("key_girl_clear_{0}", GIRL_COUNT);
	private static readonly Saved<int> girlTrip = new Saved<int>("key_girl_trip_{0}", GIRL_COUNT);
	// Every character meets: girls, real girls and the man in the rotation.
	private static readonly Saved<int> girlMeet = new Saved<int>("key_girl_meet_{0}", GIRL_COUNT + REAL_COUNT + 1);

	/// <summary>
	/// Read from the sheets by their panels each run; not saved.
	/// </summary>
	public static int QuestCount, ManCount, ManDescCount, ItemCount;
	public static Sprite[] ItemImage;

	private static string K(string key)
	{
		Keys.Add(key);
		return key;
	}

	private static readonly string LEVEL = K("key_level"), LEVEL_MAX = K("key_level_max"), STAGE_COUNT = K("key_stage_count"),
		DATE_POINT = K("key_date_point"), TOTAL_DATE_POINT = K("key_total_date_point"), COIN = K("key_coin"), GEM = K("key_gem"),
		TOTAL_GEM = K("key_total_gem"), TICKET = K("key_ticket"), REBIRTH = K("key_rebirth"), REAL_COUNT_KEY = K("key_real_count"),
		HIGH_LOW_UPGRADE = K("key_high_low_upgrade"), PREMIUM = K("key_premium"), EVENT_TYPE = K("key_event_type"),
		EVENT_TIME = K("key_event_time"), EVENT_BIKINI_TIME = K("key_event_bikini_time"), BONUS_DAYS = K("key_bonus_days"),
		BONUS_LAST_DATE = K("key_bonus_last_date"), ADS_COUNT = K("key_ads_count"), MAN_NAME = K("key_man_name"),
		NICKNAME = K("key_nickname"), SHARE = K("key_share"), REVIEW = K("key_review"), RICH_KINGS = K("key_quest_link"),
		PUSH_MESSAGE = K("key_push_message"), NOTE_COUNT = K("key_note_count"), LAST_SAVED = K("key_last_saved"),
		GIFT_LEVEL_UP = K("key_gift_level_up"), DATE_COUNT = K("key_date_count"),
		UPDATE_PLAY_TIME = K("key_update_play_time_151026"), PLAY_TIME_70 = K("key_play_time_70"), PLAY_TIME_70_HIGH = K("key_play_time_70_high");

	/// <summary>
	/// Zero-based level (0 shows as 1); LevelMax keeps the highest reached.
	/// </summary>
	public static int Level
	{
		get { return UserDataManager.GetInt(LEVEL); }
		set
		{
			if (value > LevelMax) UserDataManager.SetInt(LEVEL_MAX, value);
			UserDataManager.SetInt(LEVEL, value);
		}
	}
	public static int LevelMax { get { return UserDataManager.GetInt(LEVEL_MAX); } }
	public static int StageCount { get { return UserDataManager.GetInt(STAGE_COUNT); } set { UserDataManager.SetInt(STAGE_COUNT, value); } }
	public static double DatePoint { get { return UserDataManager.Get(DATE_POINT, 0d); } set { UserDataManager.Set(DATE_POINT, value); } }
	public static double TotalDatePoint { get { return UserDataManager.Get(TOTAL_DATE_POINT, 0d); } set { UserDataManager.Set(TOTAL_DATE_POINT, value); } }
	public static int Coin { get { return UserDataManager.GetInt(COIN); } set { UserDataManager.SetInt(COIN, value); } }

	/// <summary>
	/// Gems; every gain also counts in TotalGem.
	/// </summary>
	public static int Gem
	{
		get { return UserDataManager.GetInt(GEM); }
		set
		{
			int gain = value - Gem;
			if (gain > 0) UserDataManager.SetInt(TOTAL_GEM, TotalGem + gain);
			UserDataManager.SetInt(GEM, value);
		}
	}
	public static int TotalGem { get { return UserDataManager.GetInt(TOTAL_GEM); } }
	public static int Ticket { get { return UserDataManager.GetInt(TICKET); } set { UserDataManager.SetInt(TICKET, value); } }
	public static int Rebirth { get { return UserDataManager.GetInt(REBIRTH); } set { UserDataManager.SetInt(REBIRTH, value); } }
	/// <summary>
	/// Number of RealSlot entries in use.
	/// </summary>
	public static int RealCount { get { return UserDataManager.GetInt(REAL_COUNT_KEY); } set { UserDataManager.SetInt(REAL_COUNT_KEY, value); } }
	public static int HighLowUpgrade { get { return UserDataManager.GetInt(HIGH_LOW_UPGRADE); } set { UserDataManager.SetInt(HIGH_LOW_UPGRADE, value); } }
	public static bool Premium { get { return UserDataManager.Get<bool>(PREMIUM); } set { UserDataManager.Set(PREMIUM, value); } }
	public static string EventType { get { return UserDataManager.Get(EVENT_TYPE, string.Empty); } set { UserDataManager.Set(EVENT_TYPE, value); } }
	public static long EventTime { get { return UserDataManager.GetLong(EVENT_TIME); } set { UserDataManager.SetLong(EVENT_TIME, value); } }
	/// <summary>
	/// Seconds left of the bikini offer; a new player starts with the whole offer.
	/// </summary>
	public static long EventBikiniTime { get { return UserDataManager.GetLong(EVENT_BIKINI_TIME, HighLowPanel.EVENT_INTERVAL); } set { UserDataManager.SetLong(EVENT_BIKINI_TIME, value); } }
	public static int BonusDays { get { return UserDataManager.GetInt(BONUS_DAYS); } set { UserDataManager.SetInt(BONUS_DAYS, value); } }
	/// <summary>
	/// Date (yyyyMMdd) of the last attendance claim.
	/// </summary>
	public static int BonusLastDate { get { return UserDataManager.GetInt(BONUS_LAST_DATE); } set { UserDataManager.SetInt(BONUS_LAST_DATE, value); } }
	public static int AdsCount { get { return UserDataManager.GetInt(ADS_COUNT); } set { UserDataManager.SetInt(ADS_COUNT, value); } }
	public static int ManName { get { return UserDataManager.GetInt(MAN_NAME); } set { UserDataManager.SetInt(MAN_NAME, value); } }
	public static string Nickname { get { return UserDataManager.Get(NICKNAME, string.Empty); } set { UserDataManager.Set(NICKNAME, value); } }
	public static int Share { get { return UserDataManager.GetInt(SHARE); } set { UserDataManager.SetInt(SHARE, value); } }
	public static int Review { get { return UserDataManager.GetInt(REVIEW); } set { UserDataManager.SetInt(REVIEW, value); } }
	public static int RichKings { get { return UserDataManager.GetInt(RICH_KINGS); } set { UserDataManager.SetInt(RICH_KINGS, value); } }
	public static bool PushMessage { get { return UserDataManager.Get(PUSH_MESSAGE, true); } set { UserDataManager.Set(PUSH_MESSAGE, value); } }
	public static int NoteCount { get { return UserDataManager.GetInt(NOTE_COUNT); } set { UserDataManager.SetInt(NOTE_COUNT, value); } }
	public static long LastSaved { get { return UserDataManager.GetLong(LAST_SAVED); } set { UserDataManager.SetLong(LAST_SAVED, value); } }
	public static int GiftLevelUp { get { return UserDataManager.GetInt(GIFT_LEVEL_UP); } set { UserDataManager.SetInt(GIFT_LEVEL_UP, value); } }
	public static int DateCount { get { return UserDataManager.GetInt(DATE_COUNT); } set { UserDataManager.SetInt(DATE_COUNT, value); } }
	/// <summary>
	/// Seconds played since the 2015-10-26 update (girl 30's outfit comes at 69 minutes).
	/// </summary>
	public static long UpdatePlayTime151026 { get { return UserDataManager.GetLong(UPDATE_PLAY_TIME); } }
	/// <summary>
	/// Seconds played before reaching level 70; PlayTime70High keeps the best run.
	/// </summary>
	public static long PlayTime70 { get { return UserDataManager.GetLong(PLAY_TIME_70); } set { UserDataManager.SetLong(PLAY_TIME_70, value); } }
	public static long PlayTime70High { get { return UserDataManager.GetLong(PLAY_TIME_70_HIGH); } set { UserDataManager.SetLong(PLAY_TIME_70_HIGH, value); } }

	/// <summary>
	/// Counts seconds of play into UpdatePlayTime151026 and, below level 70, into PlayTime70.
	/// </summary>
	public static void UpdatePlayTime(long seconds)
	{
		UserDataManager.SetLong(UPDATE_PLAY_TIME, UpdatePlayTime151026 + seconds);
		if (Level < LEVEL_70)
			PlayTime70 += seconds;
	}

	/// <summary>
	/// Tap damage: skill 0's damage raised by the real girls' attack effect.
	/// </summary>
	public static double AttackPoint
	{
		get { return DataManager.Skill.Damage(0) * (1f + GirlManager.Instance.GetRealGirlEffect(0)); }
	}

	/// <summary>
	/// The first girl of the price table not owned (level 0), or -1 when all are owned.
	/// </summary>
	public static int NextRealGirl
	{
		get
		{
			for (int i = 0; i < RealPanel.PRICE.Length; i++)
				if (RealLevel[i] == 0)
					return i;
			return -1;
		}
	}

	public static bool GetTutorial(int index) { return tutorial[index]; }
	public static void SetTutorial(int index, bool value) { tutorial[index] = value; }

	/// <summary>
	/// 0 boss not beaten, 1 beaten (a date costs a ticket), 2 outfit owned.
	/// </summary>
	public static int GetGirlClear(int index) { return girlClear[index]; }
	public static void SetGirlClear(int index, int value) { girlClear[index] = value; }

	public static bool CheckBikiniAll()
	{
		for (int i = 0; i < GIRL_COUNT; i++)
			if (girlClear[i] != 2)
				return false;
		return true;
	}

	public static void SetBikiniAll()
	{
		for (int i = 0; i < GIRL_COUNT; i++)
			girlClear[i] = 2;
	}

	/// <summary>
	/// Gives the outfit of a random girl who lacks it and returns her, or -1 when all are owned.
	/// </summary>
	public static int GetRandomBikini()
	{
		List<int> left = new List<int>();
		for (int i = 0; i < GIRL_COUNT; i++)
			if (girlClear[i] != 2)
				left.Add(i);
		if (left.Count == 0)
			return -1;

		int index = left[Random.Range(0, left.Count)];
		girlClear[index] = 2;
		return index;
	}

	public static int GetGirlMeet(int index) { return girlMeet[index]; }
	public static void AddGirlMeet(int index) { girlMeet[index]++; }
	public static int GetGirlTrip(int index) { return girlTrip[index]; }
	public static void AddGirlTrip(int index) { girlTrip[index]++; }
	public static int GetSkillCount(int index) { return skillCount[index]; }
	public static void AddSkillCount(int index) { skillCount[index]++; }
}
