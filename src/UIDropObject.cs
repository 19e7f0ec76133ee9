using UnityEngine;
using System.Collections;

/// <summary>
/// HeartPool 이 떨구는 객체. 클릭하거나 일정 시간 지나면 수거
/// </summary>
public class UIDropObject : MonoBehaviour
{
	/// <summary>
	/// 떨어진 후 자동 수거까지 시간
	/// </summary>
	private const float LIFE_TIME = 5f;

	/// <summary>
	/// 크기
	/// </summary>
	protected float size = 1f;

	private bool collecting;

	/// <summary>
	/// 풀 위치에서 튀어나와 떨어짐
	/// </summary>
	public virtual void Init() {
		this.collecting = false;
		this.gameObject.SetActive(true);
		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = Vector3.one * this.size;
		this.StopAllCoroutines();
		this.StartCoroutine(this.AnimDrop());
	}

	/// <summary>
	/// 클릭으로 수거
	/// </summary>
	public void OnClick() {
		if (this.collecting) return;
		this.StopAllCoroutines();
		this.Collect();
	}

	private void Collect() {
		this.collecting = true;
		this.StartCoroutine(this.AnimCollect());
	}

	private IEnumerator AnimDrop() {
		Vector3 from = this.transform.localPosition;
		Vector3 to = new Vector3(Random.Range(-200f, 200f), Random.Range(-300f, -200f), 0f);
		float time = 0f;
		const float duration = 0.5f;
		while (time < duration) {
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			Vector3 pos = Vector3.Lerp(from, to, time / duration);
			pos.y += Mathf.Sin(time / duration * Mathf.PI) * 150f;
			this.transform.localPosition = pos;
		}

		yield return new WaitForSeconds(LIFE_TIME);
		this.Collect();
	}

	/// <summary>
	/// 위로 날아가며 사라진 후 풀로 반환
	/// </summary>
	protected virtual IEnumerator AnimCollect() {
		Vector3 from = this.transform.localPosition;
		Vector3 to = from + Vector3.up * 200f;
		float time = 0f;
		const float duration = 0.3f;
		while (time < duration) {
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			this.transform.localPosition = Vector3.Lerp(from, to, time / duration);
			this.transform.localScale = Vector3.one * this.size * (1f - time / duration);
		}
		HeartPool.Instance.Despawn(this);
	}
}
