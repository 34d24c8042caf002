using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.FLV.Common
{
    /// <summary>
    /// Every value of an enum (once each, aliases left out) as translated list items, for the
    /// selectors that offer the whole enum.
    /// </summary>
    public static class EnumListItems<T> where T : struct, Enum
    {
        public static IEnumerable<EnumListItem<T>> Create(TranslationDictionary translationDictionary) =>
            Enum.GetValues(typeof(T)).Cast<T>().Distinct().EnumListItems(translationDictionary);
    }
}
