/*
 * Normalises strings so that null, empty and whitespace-only input all become null.
 */
namespace NorreRo.CommonUi.Titrators.Extensions
{
    public static class StringExtensions
    {
        public static string ToNullIfEmptyOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value) ? null : value;
        }
    }
}
