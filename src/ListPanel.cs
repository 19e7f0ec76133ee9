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

	public virtual void Create()
	{
		Create(NumberOfCells());
	}

	/// <summary>
	/// Keeps count cells, adding or removing copies, and updates each.
	/// </summary>
	public void Create(int count)
	{
		while (cells.Count < count)
			cells.Add(Instantiate(template, template.transform.parent));

		while (cells.Count > count)
		{
			cells[count].gameObject.SetActive(false);
			Destroy(cells[count].gameObject);
			cells.RemoveAt(count);
		}

		for (int i = 0; i < count; i++)
		{
			cells[i].gameObject.SetActive(true);
			UpdateCell(i);
		}
	}

	public void ClearAllCells()
	{
		Create(0);
	}

	public virtual void UpdateCell(int index)
	{
		cells[index].UpdateData(index);
	}
}
