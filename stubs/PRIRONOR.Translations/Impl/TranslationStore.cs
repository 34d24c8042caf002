// Stand-in for the PRIRONOR.Translations library (not served by any registry): only the members this program calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PRIRONOR.Translations.Impl
{
    /// <summary>
    /// Texts read from the translation files, by language, area and screen; fills translation
    /// classes with the texts of the current language.
    /// </summary>
    public class TranslationStore
    {
        private readonly Dictionary<string, Dictionary<string, string>> _screens =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        private readonly ILanguageManager _languageManager;
        private readonly ITranslationLocationResolver _locationResolver;

        public TranslationStore(ILanguageManager languageManager, ITranslationLocationResolver locationResolver)
        {
            _languageManager = languageManager ?? throw new ArgumentNullException(nameof(languageManager));
            _locationResolver = locationResolver ?? throw new ArgumentNullException(nameof(locationResolver));
        }

        public IEnumerable<string> Languages => _screens.Keys.Select(k => k.Split('|')[0]).Distinct(StringComparer.OrdinalIgnoreCase);

        public void Clear() => _screens.Clear();

        public void Add(string language, string area, string screen, string key, string text)
        {
            var id = Id(language, area, screen);
            if (!_screens.TryGetValue(id, out var texts))
            {
                _screens[id] = texts = new Dictionary<string, string>();
            }

            texts[key] = text;
        }

        /// <summary>
        /// Loads the texts of the class's own area and screen; where the files hold none, those of
        /// the active area's screen of the same name. A class without a TranslationAttribute keeps
        /// its built-in texts.
        /// </summary>
        public void Fill(Translation translation)
        {
            var attribute = translation.GetType().GetCustomAttribute<TranslationAttribute>();
            if (attribute == null)
            {
                return;
            }

            var language = _languageManager.Language.ThreeLetterCode;
            if (_screens.TryGetValue(Id(language, attribute.Area, attribute.Screen), out var texts)
                || (_locationResolver.ActiveArea != null
                    && _screens.TryGetValue(Id(language, _locationResolver.ActiveArea, attribute.Screen), out texts)))
            {
                translation.Load(texts);
            }
        }

        private static string Id(string language, string area, string screen) => $"{language}|{area}|{screen}";
    }
}
