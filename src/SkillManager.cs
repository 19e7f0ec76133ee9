using UnityEngine;

/// <summary>
/// 실행 중인 스킬 관리. 0~4 는 스킬 버튼, 5 는 상점에서 산 집착
/// </summary>
public class SkillManager : MonoBehaviour
{
	public enum Skill { Obsession, KissingPower, ItemObsession = 5 }

	/// <summary>
	/// 스킬 목록 행별 이름 키. 6 은 환생
	/// </summary>
	public static readonly string[] SKILL_NAME = new string[] {
		"skill_0", "skill_1", "skill_2", "skill_3", "skill_4", "skill_5", "skill_rebirth"
	};

	/// <summary>
	/// 행이 열리는 0번 스킬 레벨
	/// </summary>
	public static readonly int[] SKILL_LEVEL_LIMIT = new int[] { 0, 10, 25, 50, 75, 100, 150 };

	/// <summary>
	/// 스킬 버튼별 재사용 대기시간(초)
	/// </summary>
	public static float[] SkillCooltime = new float[] { 300f, 600f, 900f, 1200f, 1800f };

	/// <summary>
	/// 스킬별 지속시간(초). 5 는 상점 집착의 값
	/// </summary>
	public static float[] SkillDuration = new float[] { 30f, 20f, 30f, 30f, 30f, ShopPanel.Value[(int)UIShopListItem.eItem.Obsession] };

	public static UISkillButton[] btnSkill = new UISkillButton[5];

	public static SkillManager Instance { get; private set; }

	private bool[] activated = new bool[SkillDuration.Length];

	/// <summary>
	/// 상점 집착 남은 시간
	/// </summary>
	private float itemTime;

	private void Awake() {
		SkillManager.Instance = this;
	}

	/// <summary>
	/// 버튼 스킬은 버튼이, 상점 집착은 여기서 지속시간을 센다. 게임 화면이 보일 때만
	/// </summary>
	private void Update() {
		float dt = Time.deltaTime;
		for (int i = 0; i < btnSkill.Length; i++) {
			if (this.activated[i]) {
				btnSkill[i].UpdateDuration(dt);
			}
		}

		if (this.activated[(int)Skill.ItemObsession] && GamePanel.Instance.Visible) {
			this.itemTime -= dt;
			if (this.itemTime <= 0f) {
				this.SkillEnd((int)Skill.ItemObsession);
			}
		}
	}

	/// <summary>
	/// 상점 집착 중에는 집착도 실행 중
	/// </summary>
	public bool IsActivated(int skill) {
		return this.activated[skill] || (skill == (int)Skill.Obsession && this.activated[(int)Skill.ItemObsession]);
	}

	public void SkillStart(int skill) {
		this.activated[skill] = true;
		if (skill == (int)Skill.ItemObsession) {
			this.itemTime = SkillDuration[skill];
		}
	}

	public void SkillEnd(int skill) {
		this.activated[skill] = false;
	}
}
