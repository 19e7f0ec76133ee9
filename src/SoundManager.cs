using UnityEngine;

/// <summary>
/// 효과음 재생. 오디오 장치가 없으므로 소리는 나지 않음
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance { get; private set; }

	private void Awake() {
		SoundManager.Instance = this;
	}

	public void Play(string name) {
	}

	/// <summary>
	/// from ~ to (포함) 중 임의 번호의 클립 재생. 예) "laugh{0:00}", 10, 12
	/// </summary>
	public void Play(string format, int from, int to) {
		this.Play(string.Format(format, Random.Range(from, to + 1)));
	}
}
