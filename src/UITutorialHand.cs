/*
 * Bobs a tutorial hand 10 units each way along its up direction, once per second, around a base
 * that the Position setter moves.
 */
using UnityEngine;

public class UITutorialHand : MonoBehaviour
{
	private const float Duration = 1f;

	private Transform tm;
	private float time;
	private Vector3 pos;

	public Vector3 Position
	{
		get { return pos; }
		set { transform.localPosition = pos = value; }
	}

	private void Awake()
	{
		tm = transform;
		pos = tm.localPosition;
	}
	
	private void Update()
	{
		time += Time.deltaTime;
		// Wrapping keeps time within one sine cycle.
		if (time > Duration)
			time -= Duration;

		tm.localPosition = pos + transform.up * Mathf.Sin(time / Duration * Mathf.PI * 2) * 10;
	}
}
