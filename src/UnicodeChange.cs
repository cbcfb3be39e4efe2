using System;
using System.Text.RegularExpressions;

public class UnicodeChange
{
	/// <summary>
	/// The config tables arrive as JSON text that InitDatabase splits by hand, so their names keep
	/// the JSON escapes ("\u88c5\u5907"). Each \uXXXX becomes its character; other text is kept.
	/// </summary>
	public static string ToChinese(string str)
	{
		return Regex.Replace(str, @"\\u([0-9a-fA-F]{4})", delegate(Match m)
		{
			return ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString();
		});
	}

	/// <summary>
	/// True for a CJK unified ideograph (U+4E00 to U+9FFF).
	/// </summary>
	public static bool ISChinese(char c)
	{
		return c >= 0x4e00 && c <= 0x9fff;
	}

	/// <summary>
	/// A mainland mobile number: 11 digits starting with 1.
	/// </summary>
	public static bool CheckMobile(string str)
	{
		return Regex.IsMatch(str, "^1[0-9]{10}$");
	}

	/// <summary>
	/// Seconds since 1970-01-01 UTC.
	/// </summary>
	public static long GetSystemTimestamp()
	{
		return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}
}
