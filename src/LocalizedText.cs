/*
 * At Start, sets the sibling Text to the localized string for key, formatted with param as {0}
 * when isFormat is set.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{
	public string key;
    public bool isFormat;
    public string param;

	void Start()
	{
        GetComponent<Text>().text = isFormat ? string.Format(GoogleDocsLocalization.Instance.Get(key), param) : GoogleDocsLocalization.Instance.Get(key);
	}
	


}
