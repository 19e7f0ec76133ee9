using System;
using System.Globalization;

/// <summary>
/// Number formatting.
/// </summary>
public static class Utils
{
	private static readonly string[] PREFIX = { string.Empty, "k", "M", "G", "T", "P", "E", "Z", "Y" };

	/// <summary>
	/// A short number with its SI prefix, e.g. 1234567 gives "1.23M"; past the last prefix, "1.5E+27".
	/// The prefix is chosen on the value rounded to two decimals, so 999999999 gives "1G".
	/// </summary>
	public static string ToMetricPrefixString(this double value)
	{
		double v = value;
		for (int i = 0; i < PREFIX.Length; i++, v /= 1000)
			if (Math.Abs(Math.Round(v, 2, MidpointRounding.AwayFromZero)) < 1000)
				return v.ToString("0.##", CultureInfo.InvariantCulture) + PREFIX[i];
		return value.ToString("0.##E+0", CultureInfo.InvariantCulture);
	}
}
