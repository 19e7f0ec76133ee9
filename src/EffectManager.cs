using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 풀링된 이펙트 표시
/// </summary>
public class EffectManager : MonoBehaviour
{
	public enum eType { Damage, Heart, LovePoint, SkillKiss }

	/// <summary>
	/// eType 순서의 이펙트 풀 정보
	/// </summary>
	public EffectBase.Info[] infos;

	public static EffectManager Instance { get; private set; }

	private void Awake() {
		EffectManager.Instance = this;
		foreach (EffectBase.Info info in this.infos) {
			info.pool = new List<EffectBase>();
			info.current = 0;
			for (int i = 0; i < info.prewarm; i++) {
				info.pool.Add(this.Create(info));
			}
		}
	}

	private EffectBase Create(EffectBase.Info info) {
		EffectBase effect = (GameObject.Instantiate(Resources.Load(info.prefab)) as GameObject).GetComponent<EffectBase>();
		effect.name = info.name;
		effect.transform.SetParent(info.parent);
		effect.gameObject.SetActive(false);
		return effect;
	}

	/// <summary>
	/// 현재 여자 얼굴 위치에 표시
	/// </summary>
	public EffectBase Effect(eType type) {
		return this.Effect(type, GirlManager.Instance.Current.imgFace.transform.position);
	}

	/// <summary>
	/// 순환하며 재사용. 가장 오래된 것이 아직 재생 중이면 하나 더 생성
	/// </summary>
	public EffectBase Effect(eType type, Vector3 position) {
		EffectBase.Info info = this.infos[(int)type];
		if (info.pool.Count == 0 || info.pool[info.current].gameObject.activeSelf) {
			info.pool.Insert(info.current, this.Create(info));
		}
		EffectBase effect = info.pool[info.current];
		info.current = (info.current + 1) % info.pool.Count;
		effect.Show(position);
		return effect;
	}
}
