/*
 * Wraps a value for lists of choices and gives it a display Name. Name is looked up by key in a
 * TranslationDictionary and falls back to the value's text. The constructors that take a
 * dictionary or a view model match the key case-insensitively against that dictionary's keys and
 * subscribe to its CollectionChanged. The view-model constructor also listens to
 * TranslationsUpdatedHandler, which swaps in the view model's new dictionary; both paths raise
 * PropertyChanged for Name. Equality, hashing and the implicit conversions all go through Value.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using System;
using System.Collections.Specialized;
using System.Linq;

namespace NorreRo.Core.Common
{
    public class OptionItem<T> : NotifyPropertyBase
    {
        private readonly string _translationKey;
        private readonly T _value;
        private TranslationDictionary _translationDictionary;

        public T Value => _value;
        /// <summary>
        /// Returns the translation when the key exists. Otherwise it returns Value's text, which
        /// happens when no dictionary is set, the key is missing or the entry is null; that text is
        /// null for a null Value.
        /// </summary>
        public string Name => _translationDictionary?.ContainsKey(_translationKey) ?? false ? _translationDictionary?[_translationKey] ?? ToString() : ToString();

        public OptionItem(T value, string translationKey)
        {
            _value = value;
            _translationKey = translationKey;
        }

        public OptionItem(T value, MiraCalBaseViewModel vm, string translationKey)
        {
            _value = value;
            _translationDictionary = vm.Translations;
            vm.TranslationsUpdatedHandler += Vm_TranslationsUpdatedHandler;
            // Keeps the dictionary's own spelling of the key: "yes" becomes "Yes" when that is the
            // stored key. With no match, the key is kept as given.
            _translationKey = _translationDictionary?.Keys.FirstOrDefault(k => k.Equals(translationKey, StringComparison.InvariantCultureIgnoreCase)) ?? translationKey;
            _translationDictionary.CollectionChanged += _translationDictionary_CollectionChanged;
        }

        private void Vm_TranslationsUpdatedHandler(object sender, EventArgs e)
        {
            // Unhooking the old dictionary first stops a replaced dictionary from still raising
            // Name changes on this item.
            if (_translationDictionary != null)
                _translationDictionary.CollectionChanged -= _translationDictionary_CollectionChanged;
            _translationDictionary = ((MiraCalBaseViewModel)sender).Translations;
            _translationDictionary.CollectionChanged += _translationDictionary_CollectionChanged;
            RaisePropertyChanged(nameof(Name));
        }

        public OptionItem(T value, TranslationDictionary translationDictionary, string translationKey)
        {
            _value = value;
            _translationDictionary = translationDictionary;
            _translationKey = _translationDictionary?.Keys.FirstOrDefault(k => k.Equals(translationKey, StringComparison.InvariantCultureIgnoreCase)) ?? translationKey;
            _translationDictionary.CollectionChanged += _translationDictionary_CollectionChanged;
        }

        private void _translationDictionary_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
           RaisePropertyChanged(nameof(Name));
        }

        public override bool Equals(object obj)
        {
            // The item equals obj when they are the same reference, or when Value equals obj
            // either way round, so an item equals its raw value. Two items with equal values are
            // also equal: obj.Equals(Value) compares obj's own Value back.
            return base.Equals(obj) || Value?.Equals(obj) == true || obj != null && obj.Equals(Value);
        }

        public override int GetHashCode()
        {
            // Hashing on Value keeps equal items, and an item and its raw value, in the same hash
            // bucket.
            return Value?.GetHashCode() ?? base.GetHashCode();
        }

        public override string ToString()
        {
            return Value?.ToString();
        }

        public static implicit operator T(OptionItem<T> d)
        {
            // A null item converts to default(T).
            return d != null ? d.Value : default(T);
        }

        public static implicit operator OptionItem<T>(T d)
        {
            // Converting from a raw value uses the value's text as the key and sets no dictionary,
            // so Name shows that text.
            return new OptionItem<T>(d, d?.ToString());
        }
    }
}
