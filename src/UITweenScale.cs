using UnityEngine;

/// <summary>
/// Pulses the scale between from and to once per duration while enabled.
/// </summary>
public class UITweenScale : MonoBehaviour
{
	public float from = 1f;
	public float to = 1.1f;
	public float duration = 1f;

	private void Update()
	{
		float t = (1f - Mathf.Cos(Time.time / duration * Mathf.PI * 2f)) * 0.5f;
		transform.localScale = Vector3.one * Mathf.Lerp(from, to, t);
	}
}
