/*
 * Awake stores the UILevel component as the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;


public class UILevel : MonoBehaviour
{


	public static UILevel Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}


}
