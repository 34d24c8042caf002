// Stand-in for the ISFS.WPF.Core library (not served by any registry): only the members this program calls.
namespace ISFS.WPF.Core
{
    /// <summary>Strings of a screen by key.</summary>
    public static class Str
    {
        /// <summary>
        /// The string a validator names: its key, which the classic view models keep as the message
        /// key and their screens show translated.
        /// </summary>
        public static string s(string key) => key;
    }
}
