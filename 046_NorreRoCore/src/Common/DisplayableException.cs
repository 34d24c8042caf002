/*
 * Exception whose message is a translation key that is turned into text on request.
 * GetTranslatedMessage first looks in a dictionary passed by the caller, then falls back to the
 * overridable lookup. That lookup uses the dictionary given to the constructor and throws
 * TranslationsNotFoundException when that dictionary is null or lacks the key.
 */
using NorreRo.Core.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Resources;
using PRIRONOR.Translations;

namespace NorreRo.Core.Common
{
    public class DisplayableException : Exception
    {
        private readonly IDictionary<string, string> _sourceTranslations;

        public DisplayableException(string translationKey, IDictionary<string, string> sourceTranslations = null)
            : base(translationKey)
        {
            TranslationKey = translationKey;
            _sourceTranslations = sourceTranslations;
        }

        /// <summary>
        /// Also serves as the base Message, but changing it later affects lookups and not Message.
        /// </summary>
        public string TranslationKey { get; set; }

        public string GetTranslatedMessage(IDictionary<string, string> translations = null)
        {
            if (translations != null && translations.ContainsKey(TranslationKey))
            {
                return translations[TranslationKey];
            }

            return GetTranslatedMessage();
        }

        protected virtual string GetTranslatedMessage()
        {
            if (_sourceTranslations == null || !_sourceTranslations.ContainsKey(TranslationKey))
            {
                throw new TranslationsNotFoundException();
            }

            return _sourceTranslations[TranslationKey];
        }
    }
}
