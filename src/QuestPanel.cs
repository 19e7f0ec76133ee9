/*
 * Lists quests in cells whose count comes from a shared data sheet. Awake stores that count in
 * AppData.QuestCount and builds one cell per quest. Show and the no-argument CheckNew then ask
 * every cell whether it has something new to flag.
 */
using UnityEngine;

public class QuestPanel : ListPanel<UIQuestListItem>
{
    public static QuestPanel Instance { get; private set; }

    public override int NumberOfCells()
    {
        return AppData.QuestCount;
    }

    protected override void Awake()
    {
        base.Awake();

        QuestPanel.Instance = this;

        UpdateData();
    }

    public override void Show()
    {
        base.Show();

        CheckNew();
    }

    public void UpdateData()
    {
        // The count read here becomes the value NumberOfCells returns, so it must be set before
        // Create runs.
        AppData.QuestCount = GoogleDocAPI.GetValue<int>("Common", 5, 3, 0);
        Create(AppData.QuestCount);
    }

    public bool CheckNew(int index, object value)
    {
        return cells[index].CheckNew(value);
    }

    /// <summary>
    /// Returns true if any cell reports something new. The loop does not stop at the first hit, so
    /// every cell still runs its own CheckNew.
    /// </summary>
    public bool CheckNew()
    {
        bool ret = false;
        foreach (UIQuestListItem cell in cells)
        {
            if (cell.CheckNew())
                ret = true;
        }

        return ret;
    }
}
