/*
 * Fills one label-and-value info row for a girl. Index 4 and 5 show her meet and trip counts from
 * saved data, formatted with thousands separators; any other index reads both texts from the Girl
 * sheet.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoItem : MonoBehaviour {
    public Text txtName;
    public Text txtContent;

    public void UpdateData(int index, int girl) {
        string content = string.Empty;
        string name = string.Empty;
        switch (index) {
            case 4:
                name = GoogleDocsLocalization.Instance.Get("meet");
                content = AppData.GetGirlMeet(girl).ToString("N0");
                break;
            case 5:
                name = GoogleDocsLocalization.Instance.Get("trip");
                content = AppData.GetGirlTrip(girl).ToString("N0");
                break;
            // Content comes from row girl + 2 and the label key from row 1, both in column index +
            // 3. For example, index 0 with girl 3 reads row 5 and row 1 of column 3.
            default :
                content = GoogleDocAPI.GetValue<string>("Girl", girl + 2, index + 3);
                name = GoogleDocsLocalization.Instance.Get(GoogleDocAPI.GetValue<string>("Girl", 1, index + 3));
                break;
        }

        txtContent.text = content;
        txtName.text = name;
    }
}
