using System.Collections;

/// <summary>
/// 수거하면 러브포인트 획득
/// </summary>
public class UIHeart : UIDropObject
{
	/// <summary>
	/// 획득할 러브포인트. Init 후 HeartPool 이 설정
	/// </summary>
	public double DatePoint;

	public override void Init() {
		this.size = 0.7f;
		base.Init();
	}

	protected override IEnumerator AnimCollect() {
		AppData.DatePoint += this.DatePoint;
		EffectLovePoint effect = EffectManager.Instance.Effect(EffectManager.eType.LovePoint, this.transform.position) as EffectLovePoint;
		effect.LovePoint = this.DatePoint;
		yield return StartCoroutine(base.AnimCollect());
	}
}
