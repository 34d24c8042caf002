using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.XrPv.AutoMapper
{
    /// <summary>
    /// A chosen list item to the model's value; no item chosen gives null.
    /// </summary>
    public class EnumListItemToEnumConverter<T> : ITypeConverter<EnumListItem<T>, T?> where T : struct
    {
        public T? Convert(EnumListItem<T> source, T? destination, ResolutionContext context)
        {
            return source?.Value;
        }
    }

    /// <summary>
    /// The model's value to the item of the screen's list that holds it, so the combo box shows
    /// one of its own items; a value the list does not hold gives null.
    /// </summary>
    public class EnumToEnumListItemConverter<T> : ITypeConverter<T, EnumListItem<T>> where T : struct
    {
        private readonly IEnumerable<EnumListItem<T>> _items;

        public EnumToEnumListItemConverter(IEnumerable<EnumListItem<T>> items)
        {
            _items = items;
        }

        public EnumListItem<T> Convert(T source, EnumListItem<T> destination, ResolutionContext context)
        {
            return _items.FirstOrDefault(i => EqualityComparer<T>.Default.Equals(i.Value, source));
        }
    }
}
