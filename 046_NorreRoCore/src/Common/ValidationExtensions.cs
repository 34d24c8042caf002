/*
 * Checks a string against inclusive length bounds and rejects whitespace-only text; null or empty
 * passes only when minLength is zero, whatever maxLength is.
 */
namespace NorreRo.Core.Common
{
    public static class ValidationExtensions
    {
        public static bool ContainsNonSpacesAndHasLength(this string value, int minLength, int maxLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                return minLength == 0;
            }

            if (!string.IsNullOrEmpty(value) && value.Trim().Length == 0)
            {
                return false;
            }

            return value.Length >= minLength && value.Length <= maxLength;
        }
    }
}
