/*
 * Shows the date point balance as metric-prefixed text and keeps a running lifetime total: each
 * change to key_date_point refreshes the label and adds any increase to TotalDatePoint.
 */
using UnityEngine.UI;
using UnityEngine;


public class UIDatePoint : MonoBehaviour
{
	public static UIDatePoint Instance { get; private set; }

	private const float DPS_UPDATE = 1f;

	public Sprite[] numberSprites;
	public Transform tmNumbers;
	public Image[] integer, fraction;
	public GameObject dot;
	public Image unit;
	public Text txtPoint;
	private double lastDatePoint;

	void Awake()
	{
		Instance = this;

		lastDatePoint = AppData.DatePoint;

		UserDataManager.AddValueChangedHandler("key_date_point", delegate(object value)
		{
			double currentDatePoint = (double)value;
			Refresh(currentDatePoint);

			// Only gains count, e.g. 100 to 250 adds 150, while spending leaves the total
			// unchanged.
			if(currentDatePoint - lastDatePoint > 0)
			{
				AppData.TotalDatePoint = AppData.TotalDatePoint + (currentDatePoint - lastDatePoint);
			}

			lastDatePoint = AppData.DatePoint;
		});

		Refresh(AppData.DatePoint);
	}

	private void Refresh(double value)
	{
		txtPoint.text = Utils.ToMetricPrefixString(value);
	}	

}
