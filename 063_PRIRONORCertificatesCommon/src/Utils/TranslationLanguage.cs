using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PRIRONOR.Certificates.Common.Utils
{
    /// <summary>
    /// A language that translation files exist for, named by its three-letter Windows code ("enu").
    /// </summary>
    public class TranslationLanguage
    {
        public TranslationLanguage(string code)
        {
            Code = code;
            var culture = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .FirstOrDefault(c => string.Equals(c.ThreeLetterWindowsLanguageName, code, StringComparison.OrdinalIgnoreCase));
            TwoLetterCode = culture?.TwoLetterISOLanguageName;
            Name = culture?.NativeName ?? code;
        }

        public string Code { get; }
        public string TwoLetterCode { get; }
        public string Name { get; }

        public override string ToString() => Name;
    }

    /// <summary>
    /// The languages of a translation folder: one per file code ("enu-global.xml" gives "enu").
    /// </summary>
    public class TranslationLanguageInstance
    {
        public TranslationLanguageInstance(string path, string searchPattern)
        {
            AvailableLanguages = (Directory.Exists(path) ? Directory.GetFiles(path, searchPattern) : new string[0])
                .Select(f => Path.GetFileNameWithoutExtension(f).Split('-')[0].ToLowerInvariant())
                .Distinct()
                .OrderBy(c => c)
                .Select(c => new TranslationLanguage(c))
                .ToList();
            CurrentLanguage = AvailableLanguages.FirstOrDefault(l => l.Code == "enu") ?? AvailableLanguages.FirstOrDefault();
        }

        public IList<TranslationLanguage> AvailableLanguages { get; }

        public TranslationLanguage CurrentLanguage { get; set; }
    }

    /// <summary>
    /// Outcome of a translation look-up: found with its value, or not found.
    /// </summary>
    public sealed class TranslationValueSearchResult
    {
        public static readonly TranslationValueSearchResult NotFound = new TranslationValueSearchResult(false, null);

        private TranslationValueSearchResult(bool isFound, string translatedValue)
        {
            IsFound = isFound;
            TranslatedValue = translatedValue;
        }

        public bool IsFound { get; }
        public string TranslatedValue { get; }

        public static TranslationValueSearchResult Found(string value) => new TranslationValueSearchResult(true, value);
    }
}
