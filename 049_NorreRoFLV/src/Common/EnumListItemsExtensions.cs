using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.FLV.Common
{
    /// <summary>
    /// Helper class that provides convenient methods for making ListItems for enums and selectors that use them.
    /// </summary>
    public static class EnumListItemsExtensions
    {
        /// <summary>
        /// Makes an array of ListItems' from an array of given values, using values from given translation file 
        /// </summary>
        /// <remarks>
        /// Uses <see cref="TranslationDictionary.Item"/> indexer, that when trying to get a nonexistent key from dictionary
        /// returns empty string instead of throwing exception.
        /// </remarks>
        /// <typeparam name="T">Type of values</typeparam>
        /// <param name="translationDictionary"><see cref="TranslationDictionary"/> used to retrieve values.</param>
        /// <param name="values">Enum values</param>
        /// <returns>An IEnumerable array of <see cref="EnumListItem{T}"/>s</returns>
        public static IEnumerable<EnumListItem<T>> ListItems<T>(TranslationDictionary translationDictionary, params T[] values) =>
            EnumListItems(values, translationDictionary);

        /// <summary>
        /// Makes an array of ListItems' from an array of given values, using values from given translation file 
        /// </summary>
        /// <remarks>
        /// Uses <see cref="TranslationDictionary.Item"/> indexer, that when trying to get a nonexistent key from dictionary
        /// returns empty string instead of throwing exception.
        /// </remarks>
        /// <typeparam name="T">Type of values</typeparam>
        /// <param name="values">Enum values</param>
        /// <param name="translationDictionary"><see cref="TranslationDictionary"/> used to retrieve values.</param>
        /// <returns>An IEnumerable array of <see cref="EnumListItem{T}"/>s</returns>
        public static IEnumerable<EnumListItem<T>> EnumListItems<T>(this IEnumerable<T> values, TranslationDictionary translationDictionary) =>
            values.Select(o => ListItem(o, translationDictionary)).ToArray();


        /// <summary>
        /// Makes a single ListItem for a given value, using values from given translation file 
        /// </summary>
        /// <remarks>
        /// Uses <see cref="TranslationDictionary.Item"/> indexer, that when trying to get a nonexistent key from dictionary
        /// returns empty string instead of throwing exception.
        /// </remarks>
        /// <typeparam name="T">Type of value</typeparam>
        /// <param name="value">Value of enum</param>
        /// <param name="translationDictionary"><see cref="TranslationDictionary"/> used to retrieve value.</param>
        /// <returns>A <see cref="EnumListItem{T}"/></returns>
        public static EnumListItem<T> ListItem<T>(T value, TranslationDictionary translationDictionary)
        {
            // A null dictionary gives an empty translation instead of throwing, and the key is the
            // value's ToString, so enum member names must match dictionary keys.
            var translation = translationDictionary?[value.ToString()] ?? string.Empty;
            return EnumListItem.Create(value, translation);
        }

        /// <summary>
        /// Reloads translations from given <see cref="TranslationDictionary"/> of all given ListItems.
        /// Usefull for revert selector items to translations when language was changed.
        /// </summary>
        /// <typeparam name="T">Type of values</typeparam>
        /// <param name="items">List of <see cref="EnumListItem{T}"/> to reload with translations</param>
        /// <param name="translationDictionary"><see cref="TranslationDictionary"/> used to retrieve values.</param>
        public static void Retranslate<T>(this IEnumerable<EnumListItem<T>> items, TranslationDictionary translationDictionary)
        {
            // Unlike ListItem, a null dictionary throws here, and items are changed in place so
            // bound selectors pick up the new text.
            foreach (var item in items)
                item.Translation = translationDictionary[item.Value.ToString()];
        }

        /// <summary>
        /// Single-item variant that tolerates a null item but, like the public one, needs a
        /// non-null dictionary.
        /// </summary>
        private static void Retranslate<T>(EnumListItem<T> property, TranslationDictionary translationDictionary)
        {
            if (property is null)
                return;

            property.Translation = translationDictionary[property.Value.ToString()];
        }

    }

}
