/*
 * Wraps another IFoldersSettings and passes it through unchanged, except that RootFolders gets a
 * trailing semicolon.
 */
using PRIRONOR.Translations.Infrastructure;

namespace NorreRo.BTR.Settings
{
    public class BtrTranslationFolderSettings : IFoldersSettings
    {
        private readonly IFoldersSettings _foldersSettings;

        public string RootFolders
        {
            get
            {
                // For example, an inner value of "A;B" is returned as "A;B;".
                return _foldersSettings.RootFolders + ";";
            }
        }

        public string Pattern => _foldersSettings.Pattern;

        public TranslationFormat TranslationFormat => _foldersSettings.TranslationFormat;

        public BtrTranslationFolderSettings(IFoldersSettings foldersSettings)
        {
            _foldersSettings = foldersSettings;
        }
    }
}
