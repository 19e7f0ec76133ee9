using System.Collections;
using UnityEngine;

/// <summary>
/// Writes the saved values out a while after a change asks for it; a later request replaces a
/// pending one.
/// </summary>
public class CloudSaveManager : MonoBehaviour
{
	public static CloudSaveManager Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void Save(float delay)
	{
		StopAllCoroutines();
		StartCoroutine(SaveAfter(delay));
	}

	private IEnumerator SaveAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		AppData.LastSaved = TimeManager.CurrentTime;
		PlayerPrefs.Save();
	}
}
