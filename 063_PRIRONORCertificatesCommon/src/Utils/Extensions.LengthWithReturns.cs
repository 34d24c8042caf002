using System.Text.RegularExpressions;

namespace PRIRONOR.Certificates.Common.Utils
{
    public static partial class Extensions
    {
        /// <summary>
        /// The length of a text as the certificate keeps it: every line break, whether typed as
        /// "\n", "\r" or "\r\n", counts as the two characters "\r\n"; null counts as empty.
        /// </summary>
        public static int LengthWithReturns(this string text)
        {
            return text == null ? 0 : Regex.Replace(text, "\r\n|\r|\n", "\r\n").Length;
        }
    }
}
