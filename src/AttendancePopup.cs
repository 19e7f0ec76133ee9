/*
 * Shows the daily attendance grid. Show stores today's date in the static CurrentDate, which every
 * item reads during its own Init, so it must be set before Init runs. OK is forwarded to the last
 * item that reported itself claimable.
 */
#region Using
using UnityEngine;
#endregion

public class AttendancePopup : BasePopup
{
	#region Public Fields
	public static int CurrentDate;
	public Transform tmGrid;
	#endregion

	#region Instance
	public static AttendancePopup Instance { get; private set; }
	#endregion

	#region Private Fields
	UIAttendanceItem[] items;
	UIAttendanceItem current;
	#endregion

	#region Unity Framework
	protected override void Awake()
	{
		base.Awake();
		Instance = this;

		// The order of the children sets the day numbers, because Init gives the i-th item day i +
		// 1.
		items = tmGrid.GetComponentsInChildren<UIAttendanceItem>();
	}
	#endregion

	#region Public Methods
	public override void Show()
	{
		base.Show();
		CurrentDate = TimeManager.GetDate(TimeManager.CurrentTime, true);
		Init();
	}

	public void Init()
	{
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].Init(i + 1))
			{
				current = items[i];
			}
		}
	}
	#endregion

	#region Overrides
	public override void OnBtnOK()
	{
		base.OnBtnOK();
		if (current != null)
		{
			current.OnBtnAttendance();
		}
	}
	#endregion
}
