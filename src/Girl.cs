using UnityEngine;

/// <summary>
/// 여자/보스/남자. 레벨별 체력, 보스 스테이지에서는 제한시간
/// </summary>
public class Girl : MonoBehaviour
{
	/// <summary>
	/// 얼굴 (이펙트 위치)
	/// </summary>
	public SpriteRenderer imgFace;

	/// <summary>
	/// 비키니 모습
	/// </summary>
	public Sprite sprBikini;

	public int Index { get; private set; }

	public BaseAttack attack { get; private set; }

	public double HP { get; private set; }

	/// <summary>
	/// 남은 제한시간. 0 이면 없음
	/// </summary>
	public float TimeLimit { get; private set; }

	/// <summary>
	/// 등장 중이고 떠나지 않았음
	/// </summary>
	public bool CanAttack { get { return this.alive && this.HP > 0 && this.gameObject.activeInHierarchy; } }

	private SpriteRenderer sr;
	private Sprite sprNormal;
	private Vector3 position;
	private bool alive;
	private BaseAttack.OnGone onGone;

	/// <summary>
	/// 초기화. 등장 전까지 숨김
	/// </summary>
	public void Init(int index) {
		this.Index = index;
		this.attack = this.GetComponent<BaseAttack>();
		this.sr = this.GetComponent<SpriteRenderer>();
		this.sprNormal = this.sr.sprite;
		this.position = this.transform.position;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 등장. 보스 스테이지(보스 실패 후의 여자 포함)에서는 제한시간이 지나면 실패
	/// </summary>
	public void Appear(int level, BaseAttack.OnGone onGone) {
		this.StopAllCoroutines();
		bool boss = GirlManager.Instance.IsBoss && !GirlManager.Instance.IsBossFailed;
		this.HP = boss ? DataManager.Girl.BossHp(level) : DataManager.Girl.Hp(level);
		this.TimeLimit = GirlManager.Instance.IsBoss ? DataManager.Girl.BossTime : 0f;
		this.alive = true;
		this.onGone = onGone;
		this.Appear(false);
		this.attack.Init(this.OnGone);
	}

	/// <summary>
	/// 제자리에 등장 (데이트/여행 화면에서는 비키니 여부)
	/// </summary>
	public void Appear(bool bikini) {
		this.transform.position = this.position;
		this.gameObject.SetActive(true);
		this.sr.sprite = bikini ? this.sprBikini : this.sprNormal;
	}

	/// <summary>
	/// 퇴장. 날아가는 연출 후 숨김
	/// </summary>
	public void Disappear() {
		if (this.gameObject.activeInHierarchy) {
			this.StartCoroutine(this.AnimDisappear());
		}
	}

	private System.Collections.IEnumerator AnimDisappear() {
		yield return new WaitForSeconds(0.2f);
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 피격. 체력이 다하면 성공
	/// </summary>
	public void Damage(double value, bool hideDamage, bool hideHeart) {
		if (!this.CanAttack) return;

		this.HP -= value;
		if (!hideDamage) {
			(EffectManager.Instance.Effect(EffectManager.eType.Damage) as EffectDamage).Damage = value;
		}
		if (!hideHeart) {
			EffectManager.Instance.Effect(EffectManager.eType.Heart);
		}

		if (this.HP <= 0) {
			this.HP = 0;
			this.attack.Gone(true);
		}
	}

	private void Update() {
		// 보스 연출 중이나 게임 화면이 아닐 때는 멈춤
		if (this.TimeLimit > 0f && this.CanAttack && GamePanel.Instance.Visible && !BossEffect.Instance.IsShowing) {
			this.TimeLimit -= Time.deltaTime;
			if (this.TimeLimit <= 0f) {
				this.TimeLimit = 0f;
				this.attack.Gone(false);
			}
		}
	}

	private void OnGone(bool success) {
		this.alive = false;
		this.onGone(success);
	}
}
