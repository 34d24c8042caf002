using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.DDD.Core
{
    /// <summary> Class that provides helpful methods extending ienumerable. </summary>
    public static class LinqExtenders
    {
        /// <summary> Concatenates and element.</summary>
        /// <typeparam name="T">Type of the element.</typeparam>
        /// <param name="source">Source object.</param>
        /// <param name="element">Element to concatenate.</param>
        /// <returns>Concatenation of collection and element.</returns>
        public static IEnumerable<T> Append<T>(this IEnumerable<T> source, T element)
        {
            // The check sits outside the iterator so a null source throws at the call, not on
            // first enumeration.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            return ConcatIterator(element, source, insertAtStart: false);
        }

        /// <summary> Concatenates and element to the start of collection.</summary>
        /// <typeparam name="T">Type of the element.</typeparam>
        /// <param name="tail">The collection for which to insert element at start.</param>
        /// <param name="head">The element to insert.</param>
        /// <returns>Concatenation of collection and element to the start.</returns>
        public static IEnumerable<T> Prepend<T>(this IEnumerable<T> tail, T head)
        {
            if (tail == null)
            {
                throw new ArgumentNullException(nameof(tail));
            }

            return ConcatIterator(head, tail, insertAtStart: true);
        }

        /// <summary>
        /// A single iterator serves both Append and Prepend; with deferred execution, the source is
        /// read only when the result is enumerated.
        /// </summary>
        private static IEnumerable<T> ConcatIterator<T>(T extraElement, IEnumerable<T> source, bool insertAtStart)
        {
            if (insertAtStart)
            {
                yield return extraElement;
            }
            foreach (T element in source)
            {
                yield return element;
            }
            if (!insertAtStart)
            {
                yield return extraElement;
            }
        }

        /// <summary> Performs the action on each element of an IEnumerable.</summary>
        /// <typeparam name="T">The type of elements.</typeparam>
        /// <param name="collection">The IEnumerable whose elements the action will perform.</param>
        /// <param name="action">The Action delegate applied to each element of collection.</param>
        /// <returns>Collection whose elements the action were performed.</returns>
        public static IEnumerable<T> Foreach<T>(
            this IEnumerable<T> collection,
            Action<T> action)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            foreach (T t in collection)
            {
                action(t);

                yield return t;
            }
        }

        /// <summary> Executes the action on each element of an IEnumerable.</summary>
        /// <typeparam name="T">The type of elements.</typeparam>
        /// <param name="collection">The IEnumerable whose elements will be performed with an action.</param>
        /// <param name="action">The Action delegate applied to the each element of collection.</param>
        /// <returns>Collection whose elements the action were performed.</returns>
        public static IEnumerable<T> Foreach<T>(
            this IEnumerable<T> collection,
            Action<T, int> action)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            int index = 0;
            foreach (T t in collection)
            {
                action(t, index++);

                yield return t;
            }
        }
    }
}
