/// <summary>
/// 실제 여자 능력
/// </summary>
public static class RealGirl
{
	/// <summary>
	/// 각 값은 그 규칙이 효과(EffectX)를 쓰는 실제 여자 인덱스 ("Real" 시트 행 - 2)
	/// </summary>
	public enum Ability
	{
		KissAttack = 1,
	}
}
