/*
 * Holds translated strings under keys, either directly or inside nested sections that are
 * themselves ITranslate, and looks a key up first among its own values and then through each
 * section in turn, recursively. Subclasses fill it through SetValue and SetSection. Callers read
 * through the indexer or Translate, which throw when the key is missing, or through TryTranslate,
 * which returns null; all three share the search in TryFindValue.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Common.Utils
{
    public abstract class BaseTranslation : ITranslate
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>(); 
        private readonly Dictionary<string, ITranslate> _sections = new Dictionary<string, ITranslate>();

        /// <summary>
        /// Behaves like Translate, so a missing key throws ArgumentOutOfRangeException rather than
        /// returning null.
        /// </summary>
        public string this[string key]
        {
            get { return Translate(key); }
        }

        protected void SetValue(string key, string value)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key", "Translation key cannot be empty or null");
            } 
            _values[key] = value;
        }

        /// <summary>
        /// Reads only this object's own values, never its sections, and throws ArgumentException on
        /// a missing key, unlike the ArgumentOutOfRangeException thrown by Translate.
        /// </summary>
        protected string GetValue(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key", "Translation key cannot be empty or null");
            } 
            string value;
            if (!_values.TryGetValue(key, out value))
            {
                throw new ArgumentException("Key " + key + " not found");
            }
            return value;
        }

        protected void SetSection(string key, ITranslate section)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key", "Section key cannot be empty or null");
            } 
            _sections[key] = section;
        }

        /// <summary>
        /// The cast throws InvalidCastException when the stored section is not a TSection.
        /// </summary>
        protected TSection GetSection<TSection>(string key)
            where TSection : ITranslate
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key", "Section key cannot be empty or null");
            }
            ITranslate section;

            if (_sections.TryGetValue(key, out section))
            {
                return (TSection)section;
            } throw new ArgumentOutOfRangeException("key", "Section " + key + " not found");
        }

        public string Translate(string key)
        {
            var search = TryFindValue(key);
            if (!search.IsFound)
            {
                throw new ArgumentOutOfRangeException("key", "No key " + key + " found.");
            }
            return search.TranslatedValue;
        }

        public string TryTranslate(string key)
        {
            var search = TryFindValue(key);
            if (!search.IsFound)
            {
                // A key stored with a null value also comes back as null here, so callers cannot
                // tell it apart from a missing key.
                return null;
            }
            return search.TranslatedValue;
        }

        public TranslationValueSearchResult TryFindValue(string key)
        {
            
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key", "Translation key cannot be empty or null");
            }
            string value;
            if (_values.TryGetValue(key, out value))
            {
                return TranslationValueSearchResult.Found(value);
            }
            // Own values win over sections. Sections are tried in the dictionary's enumeration
            // order and the first that finds the key wins, so a key present in two sections
            // resolves to whichever comes first.
            foreach (var section in _sections.Values)
            {
                var sectionResult = section.TryFindValue(key);
                if (sectionResult.IsFound)
                {
                    return sectionResult;
                }
            }
            return TranslationValueSearchResult.NotFound;
        }
    }
}
