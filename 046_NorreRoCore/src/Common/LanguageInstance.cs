/*
 * Finds the translation languages as XML files under the user's local application data folder, in
 * a per-certificate subfolder when a code is given, and delegates the current and available
 * languages to a TranslationLanguageInstance. The constructor registers the object as the static
 * Current. Initialize must run before CurrentLanguage or AvailableLanguages is read, because
 * TranslationInstance stays null until then.
 */
using System.Collections.Generic;
using System.IO;
using Castle.Core;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.Common
{
    public class LanguageInstance : ILanguageInstance
    {
        private readonly IDsmUtilitiesWrapper _wrapper;
        private string _certificateCode;

        public LanguageInstance(IDsmUtilitiesWrapper wrapper)
        {
            _wrapper = wrapper;

            Current = this;
        }

        public void Initialize(string certificateCode)
        {
            _certificateCode = certificateCode;

            TranslationInstance = new TranslationLanguageInstance(TranslationPath, "*.xml");

            // A folder without any language files makes Initialize throw instead of leaving an
            // empty language list.
            if (TranslationInstance.AvailableLanguages.Count == 0)
            {
                throw new TranslationsNotFoundException();
            }
        }

        public string TranslationPath
        {
            get
            {
                // Example: code "X1" gives <local app data>\<service tool name>\Translations\X1,
                // while a null or empty code stops at Translations.
                if (string.IsNullOrEmpty(_certificateCode))
                {
                    return Path.Combine(_wrapper.LocalUserAppDataPath, SettingsAccess.ServiceToolName, "Translations");
                }

                return Path.Combine(
                    _wrapper.LocalUserAppDataPath,
                    SettingsAccess.ServiceToolName,
                    "Translations",
                    _certificateCode);
            }
        }

        private TranslationLanguageInstance TranslationInstance { get; set; }

        public static ILanguageInstance Current { get; protected internal set; }

        [DoNotWire]
        public TranslationLanguage CurrentLanguage
        {
            get => TranslationInstance.CurrentLanguage;
            set => TranslationInstance.CurrentLanguage = value;
        }

        public IList<TranslationLanguage> AvailableLanguages => TranslationInstance.AvailableLanguages;
    }
}
