/*
 * Holds all translations under two string keys as lists of string pairs, and returns one
 * dictionary per language and screen.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Common.Utils {
    public interface ITranslationManager {
        IDictionary<string, Dictionary<string, List<System.Tuple<string, string>>>> Translations { get; }
        TranslationDictionary GetTranslations(string languageCode, string screenName);
    }
}
