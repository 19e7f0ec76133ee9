// Stands in for the Google Docs connector: each doc is the folder data/<Doc>/, each sheet the tab-separated file <Sheet>.tsv in it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public class GoogleDocTemplate
{
	public string name;

	public GoogleDocTemplate(string name)
	{
		this.name = name;
	}
}

public class GoogleDocConnectorSettings
{
	public static readonly GoogleDocConnectorSettings Instance = new GoogleDocConnectorSettings();

	public List<GoogleDocTemplate> docs = new List<GoogleDocTemplate>
	{
		new GoogleDocTemplate("Common"), new GoogleDocTemplate("Skill"), new GoogleDocTemplate("Item"),
		new GoogleDocTemplate("Localization"), new GoogleDocTemplate("Girl"), new GoogleDocTemplate("Level balancing")
	};
}

public static class GoogleDocReader
{
	/// <summary>Re-reads every sheet of the doc from its folder.</summary>
	public static void RetivePublicSheetData(GoogleDocTemplate doc, bool showProgress)
	{
		PluginCalls.Record("GoogleDocReader.RetivePublicSheetData(" + doc.name + ")");
		Read(doc, GoogleDocAPI.Sheets);
	}

	internal static void Read(GoogleDocTemplate doc, Dictionary<string, string[][]> sheets)
	{
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data", doc.name), "*.tsv"))
		{
			sheets[Path.GetFileNameWithoutExtension(file)] = Array.ConvertAll(File.ReadAllLines(file), line => line.Split('\t'));
		}
	}
}

/// <summary>A cell named like "A2": column letters (A = 1, AA = 27) then the row, both from 1.</summary>
public class GDCellRange
{
	public readonly int column;
	public readonly int row;

	public GDCellRange(string cell)
	{
		int i = 0;
		for (; i < cell.Length && char.IsLetter(cell[i]); i++)
		{
			column = column * 26 + char.ToUpperInvariant(cell[i]) - 'A' + 1;
		}
		row = int.Parse(cell.Substring(i), CultureInfo.InvariantCulture);
	}
}

/// <summary>Keys from column start+keyColumnOffset, values from start+valueColumnOffset, from start's row down to the first empty key.</summary>
public class GDCellDictionaryRange
{
	public readonly GDCellRange start;
	public readonly int valueColumnOffset;
	public readonly int keyColumnOffset;

	public GDCellDictionaryRange(GDCellRange start, int valueColumnOffset, int keyColumnOffset)
	{
		this.start = start;
		this.valueColumnOffset = valueColumnOffset;
		this.keyColumnOffset = keyColumnOffset;
	}
}

public static class GoogleDocAPI
{
	static Dictionary<string, string[][]> sheets;

	/// <summary>Sheet name to rows of cells; every doc is read on first use.</summary>
	internal static Dictionary<string, string[][]> Sheets
	{
		get
		{
			if (sheets == null)
			{
				sheets = new Dictionary<string, string[][]>();
				foreach (GoogleDocTemplate doc in GoogleDocConnectorSettings.Instance.docs)
				{
					GoogleDocReader.Read(doc, sheets);
				}
			}
			return sheets;
		}
	}

	/// <summary>Row and column count from 1; a missing or empty cell gives defaultValue.</summary>
	public static T GetValue<T>(string sheet, int row, int column, T defaultValue = default(T))
	{
		return Convert<T>(Cell(sheet, row, column), defaultValue);
	}

	public static Dictionary<K, V> GetDictionary<K, V>(string sheet, GDCellDictionaryRange range)
	{
		Dictionary<K, V> dic = new Dictionary<K, V>();
		for (int row = range.start.row; ; row++)
		{
			string key = Cell(sheet, row, range.start.column + range.keyColumnOffset);
			if (string.IsNullOrEmpty(key))
			{
				return dic;
			}
			dic.Add(Convert<K>(key, default(K)), Convert<V>(Cell(sheet, row, range.start.column + range.valueColumnOffset), default(V)));
		}
	}

	static string Cell(string sheet, int row, int column)
	{
		string[][] rows;
		if (!Sheets.TryGetValue(sheet, out rows) || row < 1 || row > rows.Length || column < 1 || column > rows[row - 1].Length)
		{
			return null;
		}
		return rows[row - 1][column - 1];
	}

	static T Convert<T>(string value, T defaultValue)
	{
		return string.IsNullOrEmpty(value) ? defaultValue : (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
	}
}
