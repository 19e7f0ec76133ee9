using UnityEngine;

/// <summary>
/// A row of pips; Gauge lights that many of them.
/// </summary>
public class UIGauge : MonoBehaviour
{
	public GameObject[] pips;

	private int gauge;

	public int Gauge
	{
		get { return gauge; }
		set
		{
			gauge = value;
			for (int i = 0; i < pips.Length; i++)
				pips[i].SetActive(i < gauge);
		}
	}
}
