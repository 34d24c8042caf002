/*
 * Translation language state set up from a certificate code: path, current language and available
 * languages.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Common.Utils {
    public interface ILanguageInstance {
        void Initialize(string certificateCode);

        string TranslationPath { get; }
        TranslationLanguage CurrentLanguage { get; set; } 
        IList<TranslationLanguage> AvailableLanguages { get; }
    }
}
