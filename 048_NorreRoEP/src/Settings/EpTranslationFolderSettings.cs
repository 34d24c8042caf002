/*
 * Wraps another IFoldersSettings and passes its values through unchanged, except that RootFolders
 * gets a trailing semicolon, so "a;b" is reported as "a;b;".
 */
using PRIRONOR.Translations.Infrastructure;

namespace NorreRo.EP.Settings
{
    public class EpTranslationFolderSettings : IFoldersSettings
    {
        private readonly IFoldersSettings _foldersSettings;

        public string RootFolders => _foldersSettings.RootFolders + ";";

        public string Pattern => _foldersSettings.Pattern;

        public TranslationFormat TranslationFormat => _foldersSettings.TranslationFormat;

        public EpTranslationFolderSettings(IFoldersSettings foldersSettings)
        {
            _foldersSettings = foldersSettings;
        }
    }
}
