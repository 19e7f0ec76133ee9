using System;

/// <summary>
/// 시트의 밸런스 값. 레벨별 값 = 기본값(열) * 증가율(다음 열)^레벨
/// </summary>
public static class DataManager
{
	/// <summary>
	/// 여자 보상/체력: "Level balancing" 시트, 값마다 한 행 (B 기본값, C 증가율)
	/// </summary>
	public static class Girl
	{
		private const string SHEET = "Level balancing";

		public static double Hp(int level) {
			return Value(SHEET, 2, 2, level);
		}

		public static double BossHp(int level) {
			return Value(SHEET, 3, 2, level);
		}

		/// <summary>
		/// 보스 제한 시간 (초)
		/// </summary>
		public static float BossTime { get { return GoogleDocAPI.GetValue<float>(SHEET, 7, 2); } }

		/// <summary>
		/// 여자 한 명 보상 (현재 레벨)
		/// </summary>
		public static double Reward { get { return Value(SHEET, 4, 2, AppData.Level); } }

		/// <summary>
		/// 보스 첫 도전 성공 보상
		/// </summary>
		public static double BossReward { get { return Value(SHEET, 5, 2, AppData.Level); } }

		/// <summary>
		/// 보너스 러브포인트 (상점, 여행, 데이트 보상의 기준)
		/// </summary>
		public static double Bonus { get { return Value(SHEET, 6, 2, AppData.Level); } }
	}

	/// <summary>
	/// 스킬: "Skill" 시트, 스킬 i 는 i + 2 행 (B 가격, C 가격 증가율, D 효과, E 효과 증가율)
	/// </summary>
	public static class Skill
	{
		private const string SHEET = "Skill";

		public static double Price(int i) {
			return GetPrice(i, AppData.SkillLevel[i]);
		}

		/// <summary>
		/// level 에서 다음 레벨로 올리는 가격
		/// </summary>
		public static double GetPrice(int i, int level) {
			return Value(SHEET, i + 2, 2, level);
		}

		public static double Damage(int i) {
			return GetDamage(i, AppData.SkillLevel[i]);
		}

		public static double GetDamage(int i, int level) {
			return Value(SHEET, i + 2, 4, level);
		}
	}

	/// <summary>
	/// 선물: "Item" 시트, 선물 i 는 i + 2 행 (B 가격, C 가격 증가율)
	/// </summary>
	public static class Item
	{
		public static double Price(int i) {
			return Value("Item", i + 2, 2, AppData.ItemLevel[i]);
		}
	}

	private static double Value(string sheet, int row, int column, int level) {
		return GoogleDocAPI.GetValue<double>(sheet, row, column) * Math.Pow(GoogleDocAPI.GetValue<double>(sheet, row, column + 1, 1), level);
	}
}
