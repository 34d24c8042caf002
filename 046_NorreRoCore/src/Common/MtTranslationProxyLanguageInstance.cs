/*
 * Wraps another ILanguageInstance and keeps a language manager in step with it. Reads go straight
 * through to the inner instance. On construction and on each set of CurrentLanguage, the
 * language's three-letter code is mapped to a LanguageInfo and applied to the manager. The
 * constructor also makes this proxy the static LanguageInstance.Current, replacing the inner
 * instance there.
 */
using System;
using System.Collections.Generic;
using Castle.Core;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Translations;
using PRIRONOR.Translations.Impl;

namespace NorreRo.Core.Common
{
    public sealed class MtTranslationProxyLanguageInstance : ILanguageInstance
    {
        private readonly ILanguageInstance _languageInstance;
        private readonly ILanguageManager _languageManager;
        private readonly ILanguageConverter _languageConverter;

        public string TranslationPath => _languageInstance.TranslationPath;

        public IList<TranslationLanguage> AvailableLanguages => _languageInstance.AvailableLanguages;

        [DoNotWire]
        public TranslationLanguage CurrentLanguage
        {
            get => _languageInstance.CurrentLanguage;
            set
            {
                _languageInstance.CurrentLanguage = value;
                // Passes the value read back from the inner instance rather than the one given, so
                // the manager follows whatever the inner instance actually kept.
                SetManagerLanguage(_languageInstance.CurrentLanguage);
            }
        }

        public MtTranslationProxyLanguageInstance(
            ILanguageInstance languageInstance,
            ILanguageManager languageManager,
            ILanguageConverter languageConverter)
        {
            _languageInstance = languageInstance ?? throw new ArgumentNullException("languageInstance");
            _languageManager = languageManager ?? throw new ArgumentNullException("languageManager");
            _languageConverter = languageConverter ?? throw new ArgumentNullException("languageConverter");
            LanguageInstance.Current = this;
            SetManagerLanguage(LanguageInstance.Current.CurrentLanguage);
        }

        public void Initialize(string certificateCode)
        {
            _languageInstance.Initialize(certificateCode);
        }

        private bool SetManagerLanguage(TranslationLanguage value)
        {
            var languageInfo = default(LanguageInfo?);
            // A null or unknown code leaves the manager's language unchanged and returns false;
            // the callers here ignore the result.
            if (!_languageConverter.TryGetFrom3LetterCode(value?.Code, out languageInfo) || !languageInfo.HasValue)
            {
                return false;
            }

            _languageManager.Language = languageInfo.Value;
            // If the manager does not keep the requested language, it is switched to the fallback
            // language instead.
            if (_languageManager.Language != languageInfo.Value)
            {
                _languageManager.Language = LanguageManager.FallbackLanguage;
            }

            return true;
        }
    }
}
