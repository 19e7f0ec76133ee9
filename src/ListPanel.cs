using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel with a list of rows: the first T child is the hidden template, each cell a copy of it.
/// </summary>
public abstract class ListPanel<T> : BasePanel where T : UIListItem
{
	protected List<T> cells = new List<T>();
	private T template;

	public abstract int NumberOfCells();

	protected override void Awake()
	{
		base.Awake();

		template = GetComponentsInChildren<T>(true)[0];
		template.gameObject.SetActive(false);
	}

	/// <summary>
	/// Makes count cells ready, then lays the list out through Create().
	/// </summary>
	public void Create(int count)
	{
		AddCells(count);
		Create();
	}

	/// <summary>
	/// Shows and updates NumberOfCells() cells; the cells after them are hidden.
	/// </summary>
	public virtual void Create()
	{
		int count = NumberOfCells();
		AddCells(count);

		for (int i = 0; i < cells.Count; i++)
		{
			cells[i].gameObject.SetActive(i < count);
			if (i < count)
				UpdateCell(i);
		}
	}

	public void ClearAllCells()
	{
		foreach (T cell in cells)
		{
			cell.gameObject.SetActive(false);
			Destroy(cell.gameObject);
		}
		cells.Clear();
	}

	public virtual void UpdateCell(int index)
	{
		cells[index].UpdateData(index);
	}

	private void AddCells(int count)
	{
		while (cells.Count < count)
			cells.Add(Instantiate(template, template.transform.parent));
	}
}
