/*
 * Keeps a key-sorted list of translation entries whose keys match a regex, rebuilt from the
 * translation manager whenever the language changes, with each entry's Use flag carried over by
 * key. Every constructor calls Initialize before UpdateTranslations, because loading filters keys
 * through the compiled regex. Restore only switches Use on for keys it finds.
 */
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Utils;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace NorreRo.Core.ViewModels
{
    public class TranslatableItemCollectionViewModel : ObservableCollection<TranslatableItemViewModel>
    {
        public string KeySearchPattern { get; private set; }

        public string CurrentLanguageCode { get; private set; }

        private Regex _translationsSearchRegex;

        public TranslatableItemCollectionViewModel(string keySearchPattern, string currentLanguageCode)
        {
            Initialize(keySearchPattern);
            UpdateTranslations(currentLanguageCode);
        }

        public TranslatableItemCollectionViewModel(string keySearchPattern, string currentLanguageCode, IEnumerable<TranslatableItemViewModel> collection) : base(collection)
        {
            Initialize(keySearchPattern);
            UpdateTranslations(currentLanguageCode);
        }

        public TranslatableItemCollectionViewModel(string keySearchPattern, string currentLanguageCode, List<TranslatableItemViewModel> list) : base(list)
        {
            Initialize(keySearchPattern);
            UpdateTranslations(currentLanguageCode);
        }

        public void UpdateTranslations(string currentLanguageCode)
        {
            // CurrentLanguageCode is still null on the first call from a constructor, so that call
            // always loads; later, "EN" followed by "en" is skipped.
            if (CurrentLanguageCode != null
                && CurrentLanguageCode.Equals(currentLanguageCode, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            CurrentLanguageCode = currentLanguageCode;

            LoadTranslations(currentLanguageCode);
        }

        public void Restore(IEnumerable<GenericTranslatableItem<string>> translationsToRestore)
        {
            // This is an inner join on upper-cased keys, so keys not in this collection are
            // ignored; Use is only set, never cleared.
            var result = translationsToRestore.Join(
                this,
                trans => trans.TranslationKey.ToUpperInvariant(),
                current => current.TranslationKey.ToUpperInvariant(),
                (trans, current) => current);

            foreach (var item in result)
            {
                item.Use = true;
            }
        }

        private void Initialize(string keySearchPattern)
        {
            KeySearchPattern = keySearchPattern;
            // The Regex constructor throws if the pattern is null or invalid, so construction
            // fails before any loading.
            _translationsSearchRegex = new Regex(KeySearchPattern, RegexOptions.Compiled | RegexOptions.CultureInvariant);
        }

        private void LoadTranslations(string currentLanguageCode)
        {
            // GroupJoin with DefaultIfEmpty is a left outer join. Each matching key becomes a new
            // item whose Use is copied from an existing item with the same key, ignoring case, or
            // is false when none exists.
            var joinedItems = ServiceLocator.Current.GetInstance<ITranslationManager>().GetTranslations(currentLanguageCode, null)
                                    .Where(item => _translationsSearchRegex.IsMatch(item.Key))
                                    .GroupJoin(
                                            this,
                                            item => item.Key.ToUpperInvariant(),
                                            curretnItems => curretnItems.TranslationKey.ToUpperInvariant(),
                                            (item, gj) => new { item, gj })
                                    .SelectMany(a => a.gj.DefaultIfEmpty(), (a, joined) => new TranslatableItemViewModel(a.item.Key, a.item.Value, joined != null && joined.Use))
                                    .ToList();

            // Clearing happens only after ToList has run the join, since the join reads the old
            // items to copy their Use flags.
            Clear();

            foreach (var item in joinedItems.OrderBy(x => x.TranslationKey))
            {
                Add(item);
            }
        }
    }
}
