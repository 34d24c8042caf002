using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NorreRo.Common.Domain.Titrators.Extensions;

public static class CollectionExtensions
{
    /// <summary>
    /// Ищет первый узел связного списка, значение которого удовлетворяет заданному условию,
    /// или возвращает null.
    /// </summary>
    /// <typeparam name="T">Тип элементов связного списка.</typeparam>
    /// <param name="list">Связный список</param>
    /// <param name="predicate">Проверяющая функция</param>
    /// <returns>Первый подходящий по условию узел списка или null.</returns>
    /// <exception cref="ArgumentNullException">Когда в качестве параметра нам передается пустая
    /// ссылка.</exception>
    public static LinkedListNode<T> FindFirstOrDefault<T>(this LinkedList<T> list, Func<T, bool> predicate)
    {
        // Returning the node rather than the value lets callers insert or remove around the match
        // without a second scan.
        if (list == null) throw new ArgumentNullException(nameof(list));
        if (predicate == null) throw new ArgumentNullException(nameof(predicate));
        // Walks from the head, so the node nearest the start wins; an empty list returns null at
        // once.
        for (var node = list.First; node != null; node = node.Next)
            if (predicate(node.Value))
                return node;
        return default;
    }

    /// <summary>
    /// Copies the sequence into a new observable collection, in order.
    /// </summary>
    public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        return new ObservableCollection<T>(source);
    }
}
