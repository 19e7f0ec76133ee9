using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 현재 나타난 여자, 다음 여자 목록 등을 관리
/// </summary>
public class GirlManager : MonoBehaviour
{
	/// <summary>
	/// 보스 나타나는 인덱스. 실제 여자 증가되면 하나씩 감소되어 지속적으로 보여주도록
	/// </summary>
	private const int BOSS_INDEX = 10;

	/// <summary>
	/// 여자/보스들 모여있는 부모
	/// </summary>
	public Transform tmGirls; 

	/// <summary>
	/// 실제 여자/보스들 모여있는 부모
	/// </summary>
	public Transform tmRealGirls;

	/// <summary>
	/// 남자들 모여있는 부모
	/// </summary>
	public Transform tmMans;

	/// <summary>
	/// 예정인 여자/보스들 목록
	/// </summary>
	private Girl[] girls;

	/// <summary>
	/// 예정인 여자/보스들 랜덤 목록
	/// </summary>
	private List<Girl> girlRandom;

	/// <summary>
	/// 예정인 실제 여자/보스들 목록
	/// </summary>
	private Girl[] realGirls;

	/// <summary>
	/// 예정인 남자들 목록
	/// </summary>
	private Girl[] mans;

	/// <summary>
	/// 실제 여자들 데이터
	/// </summary>
	private RealGirlData[] realGirlData;

	/// <summary>
	/// 실제여자 데이터 초기화 여부
	/// </summary>
	private bool initGirlData;
	
	/// <summary>
	/// Instance
	/// </summary>
	public static GirlManager Instance { get; private set; }

	/// <summary>
	/// 현재 등장하는 여자/보스/남자
	/// </summary>
	public Girl Current { get { return this.girlRandom[0]; } }

	/// <summary>
	/// 현재 스테이지 카운트
	/// </summary>
	public int StageCount { get; private set; }
	
	/// <summary>
	/// 현재 보유 포인트
	/// </summary>
	public int Point { get; private set; }

	/// <summary>
	/// 현재 보스여부
	/// </summary>
	public bool IsBoss { get { return AppData.StageCount == this.BossIndex; } }

	/// <summary>
	/// 현재 보스 실패 여부
	/// </summary>
	public bool IsBossFailed { get; private set; }

	/// <summary>
	/// 보스 인덱스
	/// </summary>
	public int BossIndex { get { return BOSS_INDEX - AppData.RealLevel[19]; } }

	/// <summary>
	/// 초기화
	/// </summary>
	private void Awake() {
		GirlManager.Instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Init receives one running number across girls, real girls and men, in that order, so no
		// two characters share a number.
		this.girls = this.tmGirls.GetComponentsInChildren<Girl>(true);
		this.realGirls = this.tmRealGirls.GetComponentsInChildren<Girl>(true);
		this.mans = this.tmMans.GetComponentsInChildren<Girl>(true);
		// The rotation starts with ordinary girls only. InitRealGirl appends the owned real girls
		// and a man later.
		this.girlRandom = new List<Girl>(this.girls);
	
		int index = 0;
		foreach (Girl girl in this.girls) {
			girl.Init(index++);
		}
		foreach (Girl girl in this.realGirls) {
			girl.Init(index++);
		}
		foreach (Girl girl in this.mans) {
			girl.Init(index++);
		}
	}

	/// <summary>
	/// 시작
	/// </summary>
	private void Start() {
		// This must run before the resume lookup so that the appended entries can be found.
		this.InitRealGirl();

		// The boss stage is 10 minus RealLevel[19]. For example, a RealLevel[19] of 3 puts the
		// boss at stage 7.
		if (AppData.StageCount == this.BossIndex) {
			this.ShowBoss();
			return;
		}

		int last = UserDataManager.GetInt("key_last_girl", 0);
		if (last != 0) {
			// A saved value below 30 is used directly as a list position while the list is still
			// in girls order. Larger values are searched for by Index among the entries from
			// position 30 on.
			if (last >= 30) {
				for (int i = 30; i < this.girlRandom.Count; i++) {
					if (this.girlRandom[i].Index == last) {
						last = i;
						break;
					}
				}
			}
			
			Girl girl = this.girlRandom[last];
			this.girlRandom[last] = this.girlRandom[0];
			this.girlRandom[0] = girl;
		}

		this.girlRandom[0].Appear(AppData.Level, this.OnGone);
	}

	/// <summary>
	/// 재시도. 게임오버 후 클릭으로 재시작
	/// </summary>
	public void Restart() {
		this.IsBossFailed = false;
		this.girlRandom[0].Disappear();
		// Sorting by Index restores the starting order. Clearing the saved girl stops Start from
		// resuming with her.
		this.girlRandom.Sort(delegate (Girl a, Girl b) { return a.Index.CompareTo(b.Index); });

		UserDataManager.SetInt("key_last_girl", 0);
		this.girlRandom[0].Appear(AppData.Level, this.OnGone);
	}

	/// <summary>
	/// Init Real girl
	/// </summary>
	public void InitRealGirl() {
		if (this.initGirlData) return;
		RealGirlData.Count = GoogleDocAPI.GetValue<int>("Common", 8, 3);
		this.realGirlData = new RealGirlData[RealGirlData.Count];
		for (int i = 0; i < RealGirlData.Count; i++) {
			this.realGirlData[i] = new RealGirlData();
			this.realGirlData[i].InitWithDocs(i);
		}

		for (int i = 0; i < AppData.RealCount; i++) {
			this.girlRandom.Add(this.realGirls[this.realGirlData[AppData.RealSlot[i]].ImageIndex]);
		}

		// Only the first man joins the rotation.
		this.girlRandom.Add(this.mans[0]);
		this.initGirlData = true;
	}

	/// <summary>
	/// 피격됨 - 남자 매뉴어 판정 전용
	/// </summary>
	/// <param name="success">Success.</param>
	public void Gone(bool success) {
		this.Current.attack.Gone(success);
	}

	/// <summary>
	/// 결과 판정
	/// </summary>
	/// <param name="success">Success.</param>
	private void OnGone(bool success) {
		this.girlRandom[0].Disappear();
		if (success) { // 성공
			// The boss reward is paid only on a first-try win. IsBoss stays true for every
			// appearance while StageCount sits at BossIndex, so the failure check keeps those wins
			// at the normal reward.
			HeartPool.Instance.Spawn(this.IsBoss && !this.IsBossFailed ? DataManager.Girl.BossReward : DataManager.Girl.Reward);
			if (this.IsBoss && !this.IsBossFailed) {
				if (AppData.GetGirlClear(this.girlRandom[0].Index) == 0) { // 도감에 미등록
					AppData.SetGirlClear(this.girlRandom[0].Index, 1);
					ProposalPanel.Instance.UpdateCell(this.girlRandom[0].Index);
				}
				IgaworksManager.Retention("Game", "Boss");
				IgaworksManager.FirstTimeExperience("Game", "Boss");

				SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Game", "Boss", "" + AppData.Level);
				TapjoyUnity.Tapjoy.TrackEvent("Game", "Boss", "", "", "Level", AppData.Level, "Rebirth", AppData.Rebirth, null, 0L);
			}
			// While a boss failure is pending, the stage count stays frozen at BossIndex.
			if (!this.IsBossFailed) { // 보스 실패 아닌 경우
				AppData.StageCount++; // 스테이지 증가
			}
			AppData.DateCount++;
			AppData.AddGirlMeet(this.girlRandom[0].Index);
		} else { // 실패
			// This flag toggles. The first failure lets ordinary characters continue, and the next
			// failure clears it so the boss is shown again.
			this.IsBossFailed = !this.IsBossFailed;
		}

		// 보스 지속적으로 나오는 문제. IsBossFailed 에 대해서도 조건문 필요
		if (AppData.StageCount == this.BossIndex && !this.IsBossFailed) { // 보스 도전해야하는 경우
			this.ShowBoss();
		} else {
			if (AppData.StageCount > this.BossIndex && !this.IsBossFailed) { // 보스까지 성공한 경우
				AppData.StageCount = 0;
				// Level caps at 3999. At the cap the stage count still resets, but the level does
				// not rise and no panel is shown.
				if (AppData.Level < 3999) {
					AppData.Level++;
					if (AppData.Level >= 69 && AppData.PlayTime70 > 0) {
						if (AppData.PlayTime70High == 0 || AppData.PlayTime70 < AppData.PlayTime70High) {
							AppData.PlayTime70High = AppData.PlayTime70;
						}
					}
					NextLevelPanel.Instance.Show();
				}
			}
			
			// 다음 여자 출연
			int index = Random.Range (1, this.girlRandom.Count);
			Girl next = this.girlRandom[index];
			this.girlRandom[index] = this.girlRandom[0];
			this.girlRandom[0] = next;
				
			// 등장
			next.Appear(AppData.Level, this.OnGone);
			// Saved so that Start can resume with this character.
			UserDataManager.SetInt("key_last_girl", next.Index);
		}
	}

	/// <summary>
	/// 보스 등장
	/// </summary>
	public void ShowBoss() {
		SoundManager.Instance.Play("laugh{0:00}", 10, 12);
		BossEffect.Instance.Show();

		// The boss cycles through the first 31 girls by level. For example, level 40 gives
		// girls[9].
		int index = AppData.Level % 31;
		Girl boss = this.girls[index];
		
		// 리스트의 첫번째와 바꿔치기 = 리스트 셔플 후 첫번째와 바꿔치기와 동일
		index = 0;
		// Entries from girls are never removed from girlRandom, so the boss is always found and
		// moved to the front.
		for (; index < this.girlRandom.Count; index++) {
			if (this.girlRandom[index] == boss) {
				this.girlRandom[index] = this.girlRandom[0];
				this.girlRandom[0] = boss;
				break;
			}
		}
		
		// 등장
		boss.Appear(AppData.Level, this.OnGone);
		UserDataManager.SetInt("key_last_girl", boss.Index);
	}

	/// <summary>
	/// 여자 데이터 조회
	/// </summary>
	/// <returns>The girl.</returns>
	/// <param name="index">Index.</param>
	public Girl GetGirl(int index) {
		return index < 0 || index >= this.girls.Length ? null : this.girls[index];
	}

	/// <summary>
	/// 실제 여자 데이터 불러오기
	/// </summary>
	/// <returns>The real girl.</returns>
	/// <param name="index">Index.</param>
	public RealGirlData GetRealGirl(int index) {
		if (!this.initGirlData) this.InitRealGirl();
		return index < 0 || index >= this.realGirlData.Length ? null : this.realGirlData[index];
	}

	/// <summary>
	/// 실제 여자 데이터 불러오기 by IMG
	/// </summary>
	/// <returns>The real girl by image.</returns>
	/// <param name="index">Index.</param>
	public RealGirlData GetRealGirlByImage(int index) {
		if (!this.initGirlData) this.InitRealGirl();
		if (index < 0 || index >= this.realGirlData.Length) {
			return null;
		}

		for (int i = 0; i < this.realGirlData.Length; i++) {
			if (this.realGirlData[i].ImageIndex == index) {
				return this.realGirlData[i];
			}
		}
		// No image match, so this falls back to the entry at that position.
		return this.realGirlData[index];
	}

	/// <summary>
	/// 실제여자 효과 조회
	/// </summary>
	/// <returns>The real girl effect.</returns>
	/// <param name="index">Index.</param>
	public float GetRealGirlEffect(int index) {
		RealGirlData data = this.GetRealGirl(index);
		// EffectX is read as a percentage here, so 25 becomes 0.25.
		float effect = data != null ? data.EffectX * 0.01f : 0;
		
		if (index == 0) {
			for (int i = 0; i < 12; i++) {
				if (AppData.RealLevel[20 + i] == 1) {
					effect += this.GetRealGirl(20 + i).EffectX * 0.01f;
				}
			}	
		}
		return effect;
	}

	/// <summary>
	/// 실제 여자 새로 받았음
	/// </summary>
	/// <param name="index">Index.</param>
	public void NewRealGirl(int index) {
		this.girlRandom.Add(this.realGirls[index]);
	}

	/// <summary>
	/// 실제 여자 제명
	/// </summary>
	/// <param name="index">Index.</param>
	public void RemoveRealGirl(int index) {
		Girl girl = this.realGirls[index];
		// A character removed while on screen is first reported as failed through Gone.
		if (girl == this.girlRandom[0]) {
			this.Gone(false);
		}
		this.girlRandom.Remove(girl);
	}
}
