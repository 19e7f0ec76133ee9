/*
 * Fills a heart gauge with the time elapsed since the last collection, capped at a stored total,
 * and pulses the heart icon; Collect adds the held amount to AppData.DatePoint and restarts the
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartPanel : BasePanel {
	private const float HEART_SIZE = 0.7f;
	private const float HEART_SIZE_MAX = 0.9f;

	public Transform tmHeart;
	public Slider gauge;
	public Text txtHeart;

	private int total;
	private float cur;

	public static HeartPanel Instance { get; private set; }
	protected override void Awake ()
	{
		base.Awake ();
		Instance = this;
	}
	
	protected override void Start () 
	{
		base.Start ();

		TimeManager.Instance.AddTimerHandler (delegate(long time) {
			total = UserDataManager.GetInt("key_heart_total", 100);
			// Capped at total, e.g. total 100 and 250 elapsed gives cur = 100.
			cur = Mathf.Min(time - UserDataManager.GetLong("key_heart_last_collect"), total);
			gauge.value = cur / total;
			txtHeart.text = string.Format("{0:0}/\n{1:0}", cur, total);
		});
	}
	
	protected override void Update()
	{
		base.Update ();
		// cos(sin(x)) stays between about 0.54 and 1, so the scale pulses between about 0.727 and
		// 0.75.
		tmHeart.localScale = Vector3.one * ( Mathf.Cos(Mathf.Sin(Time.time * Mathf.PI * 3)) * 0.05f + HEART_SIZE);
	}

	public override void Show ()
	{
		base.Show ();
	}

	public void Collect()
	{
		// The cast drops any fraction of cur.
		AppData.DatePoint += (ulong)cur;
		cur = 0;

		UserDataManager.SetLong ("key_heart_last_collect", TimeManager.CurrentTime);

		gauge.value = cur / total;
		txtHeart.text = string.Format("{0:0}/\n{1:0}", cur, total);
	}

	public void Upgrade()
	{
	}
}
