/*
 * Loads translated strings for the device language from spreadsheet data and looks them up by key.
 * The Instance getter finds the scene object named "Localization" on first use and calls
 * UpdateData on it. UpdateData picks a language column, fills values from the Localization sheet,
 * then merges in the Tip and Man sheets. Refresh downloads every configured doc again, rebuilds
 * the table, then has the skill and gift panels update.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 언어 설정
/// </summary>
public class GoogleDocsLocalization : MonoBehaviour
{
	/// <summary>
	/// The instance.
	/// </summary>
	private static GoogleDocsLocalization instance = null;

	/// <summary>
	/// The lookup and UpdateData run only while instance is null, so every later access reuses the
	/// cached component.
	/// </summary>
	public static GoogleDocsLocalization Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("Localization").GetComponent<GoogleDocsLocalization>();
				instance.UpdateData();
			}
			return instance;
		}
	}

	/// <summary>
	/// 현재 한개인지 여부
	/// </summary>
	public bool IsKorean { get { return this.currentLanguage == 1; } }
	
	/// <summary>
	/// 현재 언어
	/// </summary>
	private int currentLanguage;
	
	/// <summary>
	/// Gets or sets the languages.
	/// </summary>
	/// <value>The languages.</value>
	public List<string> languages = new List<string>();

	public Dictionary<string, string> values = new Dictionary<string, string>();
	
	private void Start() {
	}

	public void UpdateData() {
		// IndexOf gives -1 when the system language name is not in languages, and column 2 is used
		// then; the result selects the value column in each dictionary range below.
		this.currentLanguage = this.languages.IndexOf(Application.systemLanguage.ToString());
		if (this.currentLanguage == -1) this.currentLanguage = 2;
		this.values = GoogleDocAPI.GetDictionary<string, string>("Localization", new GDCellDictionaryRange(new GDCellRange("A2"), this.currentLanguage, 0));
        Dictionary<string, string> dic = GoogleDocAPI.GetDictionary<string, string>("Tip", new GDCellDictionaryRange(new GDCellRange("A2"), this.currentLanguage, 0));
        foreach (string key in dic.Keys)
        {
            // Dictionary.Add throws ArgumentException on a key that is already present, so Tip and
            // Man keys must not repeat keys from Localization or from each other.
            this.values.Add(key, dic[key]);
        }
        dic = GoogleDocAPI.GetDictionary<string, string>("Man", new GDCellDictionaryRange(new GDCellRange("A2"), this.currentLanguage, 0));
        foreach (string key in dic.Keys)
        {
            this.values.Add(key, dic[key]);
        }
    }
	
	/// <returns>The get.</returns>
	/// <param name="key">Key.</param>
	public string Get(string key) {
		// An unknown key comes back unchanged, so missing text shows the key itself.
		return this.values.ContainsKey(key) ? this.values[key] : key;
    }

	/// <summary>
	/// Refresh
	/// </summary>
	private void Refresh() {
		foreach (GoogleDocTemplate googleDoc in GoogleDocConnectorSettings.Instance.docs) {
			GoogleDocReader.RetivePublicSheetData(googleDoc, false);
		}
		// This runs after every doc has been fetched, so the rebuilt table reads the new sheet
		// data.
		this.UpdateData();
		SkillPanel.Instance.UpdateData();
		GiftPanel.Instance.UpdateData();
    }

    public void Quit()
    {
        Application.Quit();
    }
}
