/*
 * Converts GUIDs to and from the 32-hex-digit "N" form without hyphens. FromKey throws
 * FormatException for any other layout.
 */
using System;

namespace PRIRONOR.Certificates.Shared
{
	public static class GuidKeyHelper
	{
		public static readonly Guid Empty = Guid.Empty;

		public static string ToKey(Guid id)
		{
			return id.ToString("N");
		}

		public static Guid FromKey(string key)
		{
			return Guid.ParseExact(key, "N");
		}

		public static string NewKey()
		{
			return ToKey(NewGuid());
		}

		public static Guid NewGuid()
		{
			return Guid.NewGuid();
		}
	}
}
