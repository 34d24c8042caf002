using System.Linq;

namespace NorreRo.Engine.Extensions
{
    public static class StringArrayExtensions
    {
        /// <summary>
        /// Drops the trailing entries that are null or blank; entries before the last filled one stay.
        /// </summary>
        public static string[] TrimEnd(this string[] lines)
        {
            int count = lines.Length;
            while (count > 0 && string.IsNullOrWhiteSpace(lines[count - 1])) count--;
            return lines.Take(count).ToArray();
        }
    }
}
