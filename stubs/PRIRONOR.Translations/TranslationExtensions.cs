// Stand-in for the PRIRONOR.Translations library (not served by any registry): only the members this program calls.
using System;
using PRIRONOR.Translations;

namespace PRIRONOR.WPF.MVVM
{
    public static class TranslationExtensions
    {
        /// <summary>The text that the selector reads, as a changeable string that follows the translation.</summary>
        public static IChangeableString Using<T>(this T translation, Func<T, string> selector) where T : Translation
        {
            return ChangeableString.Create(translation, selector);
        }
    }
}
