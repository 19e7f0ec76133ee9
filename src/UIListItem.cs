using UnityEngine;

/// <summary>
/// Base for list rows. Overrides must call base.UpdateData so Index is set before anything reads
/// it.
/// </summary>
public abstract class UIListItem : MonoBehaviour {
    public int Index { get; private set; }

    public virtual void UpdateData(int index) {
        Index = index;
    }

    public virtual void Refresh() {
    }

    public virtual bool CheckNew() {
        return false;
    }
}
