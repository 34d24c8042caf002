using System;

namespace PRIRONOR.Certificates.Common.Utils
{
    public static class VersionExtensions
    {
        /// <summary>
        /// A firmware version such as "5.2.1" or "V5.2"; a lone number is its major version; text
        /// that names no version gives null.
        /// </summary>
        public static Version TryParseToVersion(this string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            var trimmed = text.Trim().TrimStart('V', 'v');
            if (int.TryParse(trimmed, out var major) && major >= 0) return new Version(major, 0);
            return Version.TryParse(trimmed, out var version) ? version : null;
        }
    }
}
