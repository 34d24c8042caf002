// Stand-in for the PRIRONOR.Translations library (not served by any registry): only the members this program calls.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PRIRONOR.Translations.Infrastructure;

namespace PRIRONOR.Translations.Impl
{
    /// <summary>
    /// Reads every file matching the pattern under the root folders. A file holds one language:
    /// &lt;translations language="eng"&gt;&lt;screen area="EP" name="Device"&gt;&lt;text key="Title"&gt;...&lt;/text&gt;...
    /// Folders that do not exist are skipped.
    /// </summary>
    public class TranslationDiscoveryService : ITranslationDiscoveryService
    {
        private readonly IFoldersSettings _foldersSettings;
        private readonly TranslationStore _store;
        private readonly LanguageManager _languageManager;

        public TranslationDiscoveryService(IFoldersSettings foldersSettings, TranslationStore store, LanguageManager languageManager)
        {
            _foldersSettings = foldersSettings ?? throw new ArgumentNullException(nameof(foldersSettings));
            _store = store ?? throw new ArgumentNullException(nameof(store));
            _languageManager = languageManager ?? throw new ArgumentNullException(nameof(languageManager));
        }

        public void ScanTranslations()
        {
            _store.Clear();
            var folders = (_foldersSettings.RootFolders ?? string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(Directory.Exists);

            foreach (var file in folders.SelectMany(f => Directory.EnumerateFiles(f, _foldersSettings.Pattern, SearchOption.AllDirectories)))
            {
                var root = XDocument.Load(file).Root;
                var language = (string)root.Attribute("language");
                foreach (var screen in root.Elements("screen"))
                {
                    foreach (var text in screen.Elements("text"))
                    {
                        _store.Add(language, (string)screen.Attribute("area"), (string)screen.Attribute("name"), (string)text.Attribute("key"), text.Value);
                    }
                }
            }

            _languageManager.SetAvailable(_store.Languages);
        }
    }
}
