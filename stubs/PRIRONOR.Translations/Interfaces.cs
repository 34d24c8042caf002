// Stand-in for the PRIRONOR.Translations library (not served by any registry): only the members this program calls.
using System;
using System.Collections.Generic;

namespace PRIRONOR.Translations
{
    /// <summary>Reads the translation files that the folder settings name.</summary>
    public interface ITranslationDiscoveryService
    {
        void ScanTranslations();
    }

    /// <summary>Creates a translation class filled with the texts of the current language.</summary>
    public interface ITranslationFactory
    {
        T CreateTranslation<T>() where T : Translation;
    }

    /// <summary>Holds the area (module) whose texts are looked up first.</summary>
    public interface ITranslationLocationResolver
    {
        string ActiveArea { get; }

        void SetActiveArea(string area);
    }

    public interface ILanguageManager
    {
        /// <summary>Setting a language that no translation file holds leaves the language unchanged.</summary>
        LanguageInfo Language { get; set; }
    }

    public interface ILanguageConverter
    {
        bool TryGetFrom3LetterCode(string code, out LanguageInfo? languageInfo);
    }

    /// <summary>A language by its ISO 639 codes.</summary>
    public readonly record struct LanguageInfo(string ThreeLetterCode, string TwoLetterCode, string Name);
}
