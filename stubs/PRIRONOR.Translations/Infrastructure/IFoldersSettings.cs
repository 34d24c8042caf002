// Stand-in for the PRIRONOR.Translations library (not served by any registry): only the members this program calls.
using System;
using System.IO;

namespace PRIRONOR.Translations.Infrastructure
{
    public enum TranslationFormat
    {
        Xml
    }

    /// <summary>Where translation files are found: root folders separated by ';' and a file pattern.</summary>
    public interface IFoldersSettings
    {
        string RootFolders { get; }
        string Pattern { get; }
        TranslationFormat TranslationFormat { get; }
    }

    /// <summary>
    /// Default settings: the Translations folder beside the program, or the folders that the
    /// environment variable TRANSLATION_FOLDERS lists.
    /// </summary>
    public class FoldersSettings : IFoldersSettings
    {
        public string RootFolders => Environment.GetEnvironmentVariable("TRANSLATION_FOLDERS")
                                     ?? Path.Combine(AppContext.BaseDirectory, "Translations");

        public string Pattern => "*.xml";

        public TranslationFormat TranslationFormat => TranslationFormat.Xml;
    }
}
