/*
 * Builds, once, an in-memory table of UI translations from XML files and serves per-screen views
 * of it. The constructor lists every .xml file under the language instance's translation path in
 * ordinal path order. It parses the files in parallel and tags each with a language code from its
 * name prefix and an optional screen name from its name. It then regroups the results by language
 * and by translation key. GetTranslations reads that table and, for each key, picks the entry for
 * the requested screen or falls back to the last entry loaded.
 */
using Castle.Core.Logging;

using PRIRONOR.Certificates.Common.Utils;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace NorreRo.Core.Common
{
    public class TranslationManager : ITranslationManager
    {
        public const string TranslationFileExtension = "xml";
        /// <summary>
        /// Built on the first read of Instance with thread-safe initialization; if the constructor
        /// throws, Lazy in this mode caches the exception and rethrows it on each later read.
        /// </summary>
        private static readonly Lazy<TranslationManager> instance
            = new Lazy<TranslationManager>(() => new TranslationManager(Proxy.Current.Get<ILanguageInstance>()), true);

        public static TranslationManager Instance => instance.Value;

        /// <summary>
        /// Keys are upper-cased language codes. Each inner key is an element name mapped to its
        /// (screen name, value) pairs in file-path order; a null screen name means the file had no
        /// screen part.
        /// </summary>
        public IDictionary<string, Dictionary<string, List<Tuple<string, string>>>> Translations { get; private set; }

        public TranslationDictionary GetTranslations(string languageCode, string screenName)
        {
            // The dictionary uses default string comparison, so only an upper-case code matches;
            // any other code gets an empty TranslationDictionary.
            if (!Translations.ContainsKey(languageCode))
            {
                return new TranslationDictionary();
            }

            return
                new TranslationDictionary(
                    Translations[languageCode].Select(_ => new { _.Key, ScreenTranslation = GetTranslationValue(_.Value, screenName) })
                        .ToDictionary(k => k.Key, v => v.ScreenTranslation));
        }

        /// <summary>
        /// Example: entries [(null, "Save"), ("Login", "Log in")] with screen "login" return "Log
        /// in" with false, since matching ignores case. With screen "Main" nothing matches, so the
        /// last entry, "Log in", is returned.
        /// </summary>
        private Translation GetTranslationValue(IEnumerable<Tuple<string, string>> screenTranslations, string screenName)
        {
            var items = screenTranslations as IList<Tuple<string, string>> ?? screenTranslations.ToList();
            var defaultValue = items.LastOrDefault();
            // The second argument is false only when screenName is null or empty and the last
            // entry's screen name equals it; any non-empty screenName makes it true.
            var defaultTranslation = new Translation(defaultValue?.Item2, !string.IsNullOrEmpty(screenName) ||
                                                                          defaultValue?.Item1 != screenName);

            if (items.Count() == 1 || string.IsNullOrWhiteSpace(screenName))
            {
                return defaultTranslation;
            }

            return items.Where(x => !string.IsNullOrWhiteSpace(x.Item1) && x.Item1.Equals(screenName, StringComparison.InvariantCultureIgnoreCase))
                            .Select(x => new Translation(x.Item2, false))
                            .FirstOrDefault() ?? defaultTranslation;
        }

        private TranslationManager(ILanguageInstance languageInstance)
        {
            var translationFiles = GetTranslationFiles(languageInstance.TranslationPath);

            // Files of one language are merged by element name, so a key defined in several files
            // keeps one pair per file, in sorted file order; the outer key is upper-cased here,
            // which GetTranslations relies on.
            Translations =
                LoadTranslations(translationFiles, languageInstance)
                    .GroupBy(trans => trans.Key)
                    .Select(languageTranslations => new
                    {
                        LanguageCode = languageTranslations.Key,
                        Translations =
                            languageTranslations.SelectMany(l => l.Value.Select(i => new { TranslationKey = i.Key, ScreenName = i.Value.Item1, TranslationValue = i.Value.Item2 }))
                                .GroupBy(langTrans => langTrans.TranslationKey)
                                .Select(transGroup => new
                                {
                                    Key = transGroup.Key,
                                    Value = transGroup.Select(x => new Tuple<string, string>(x.ScreenName, x.TranslationValue))
                                })
                    })
                    .ToDictionary(k => k.LanguageCode.ToUpperInvariant(),
                        v => v.Translations.OrderBy(sk => sk.Key)
                            .ToDictionary(sk => sk.Key, sv => sv.Value.ToList()));
        }

        private IEnumerable<FileInfo> GetTranslationFiles(string translationFolder)
        {
            // A missing folder yields no files, so Translations ends up empty instead of failing.
            if (!Directory.Exists(translationFolder))
            {
                return Enumerable.Empty<FileInfo>();
            }

            // The ordinal sort fixes file order, and that order decides which value is the last,
            // default entry for a key.
            return Directory.GetFiles(translationFolder, $"*.{TranslationFileExtension}", SearchOption.AllDirectories)
                .OrderBy(filePath => filePath, StringComparer.Ordinal)
                .Select(filePath => new FileInfo(filePath));
        }

        private IEnumerable<KeyValuePair<string, IEnumerable<KeyValuePair<string, Tuple<string, string>>>>> LoadTranslations(
            IEnumerable<FileInfo> translationFilePaths,
            ILanguageInstance languageInstance)
        {
            var retVal = new ConcurrentBag<Tuple<long, KeyValuePair<string, IEnumerable<KeyValuePair<string, Tuple<string, string>>>>>>();

            // A degree of -1 leaves parallelism unbounded; index is the file's position in the
            // sorted sequence and is kept so the unordered completion can be undone.
            Parallel.ForEach(translationFilePaths, new ParallelOptions { MaxDegreeOfParallelism = -1 }, (i, loopState, index) =>
                {
                    try
                    {
                        string languageCode = MatchLanguageToTranslationFile(i, languageInstance);

                        string screenName = null;

                        // Example: "enu-main-Login.xml" splits into three parts and gets screen
                        // "Login"; a name with two or four parts gets no screen.
                        string[] filename = i.Name.Replace(i.Extension, string.Empty).Split('-');

                        if (filename.Count() == 3)
                        {
                            screenName = filename.Last().Trim();
                        }

                        // Reads root elements whose name contains "translation" and keys each
                        // child element by its name; a name repeated within one file keeps its
                        // last value. Only the load runs here; filtering and grouping run later,
                        // when the constructor enumerates the result.
                        var data =
                          from trans in XDocument.Load(i.FullName).Elements()
                          where trans.Name.ToString().Contains("translation")
                          from element in trans.Elements()
                          where element.NodeType == XmlNodeType.Element
                          group element by element.Name.ToString()
                          into g
                          select new KeyValuePair<string, Tuple<string, string>>(g.Key, new Tuple<string, string>(screenName, g.Last().Value));

                        var translationDictionary = new KeyValuePair<string, IEnumerable<KeyValuePair<string, Tuple<string, string>>>>(
                            languageCode,
                            data);

                        retVal.Add(Tuple.Create(index, translationDictionary));
                    }
                    catch (Exception e)
                    {
                        Proxy.Current.Get<ILogger>().Error("Error while loading translation " + i.FullName, e);
                        // Rethrowing ends the loop, and Parallel.ForEach then throws an
                        // AggregateException, so construction fails.
                        throw;
                    }
                });
            return retVal.OrderBy(t => t.Item1).Select(t => t.Item2).ToList();
        }

        private string MatchLanguageToTranslationFile(FileInfo translationFileInfo, ILanguageInstance languageInstance)
        {
            // The first available language whose code prefixes the file name, ignoring case, wins;
            // if none matches, the file counts as "enu".
            var language = languageInstance.AvailableLanguages.Where(lang =>
                translationFileInfo.Name.StartsWith(lang.Code, StringComparison.InvariantCultureIgnoreCase))
                .FirstOrDefault();

            return language != null ? language.Code : "enu";
        }
    }
}
