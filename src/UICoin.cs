/*
 * Drop object of size 1 that adds one to AppData.Coin as its collect animation starts, then runs
 * the base animation.
 */
#region Using
using System.Collections;
using UnityEngine;
#endregion

public class UICoin : UIDropObject
{
	#region Public Methods
	public override void Init()
	{
		this.size = 1.0f;
		base.Init();
	}
	#endregion

	#region Protected Methods
	protected override IEnumerator AnimCollect()
	{
		AppData.Coin++;
		yield return StartCoroutine(base.AnimCollect());
	}
	#endregion
}
