/*
 * Lists one history cell per ten levels reached, so LevelMax 29 gives (29+1)/10 = 3 cells; the
 * list is built in Awake, and Show calls Create again.
 */
using UnityEngine;

public class HistoryPanel : ListPanel<UIHistoryListItem> {

    public static HistoryPanel Instance { get; private set; }

    public override int NumberOfCells()
    {
        return Mathf.FloorToInt((AppData.LevelMax + 1f) / 10f);
    }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        UpdateData();
    }

    public override void Show()
    {
        base.Show();
        Create();
    }

    public void UpdateData()
    {
        Create(NumberOfCells());
    }
}
