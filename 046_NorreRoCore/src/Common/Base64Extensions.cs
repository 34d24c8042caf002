/*
 * Decodes Base64 text to a UTF-8 string without throwing; null, empty or malformed input returns
 * false with a null result.
 */
namespace NorreRo.Core.Common
{
	using System;
	using System.Text;

	public static class Base64Extensions
	{
		public static bool TryFromBase64String(this string input, out string result)
		{
			result = null;
			if (string.IsNullOrEmpty(input)) return false;
			try
			{
				result = Encoding.UTF8.GetString(Convert.FromBase64String(input));
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
