/*
 * General-purpose checks for the fluent chain: null tests, predicate tests and membership in a set
 * of allowed or forbidden values. The convenience overloads build a ValidationError from ArgName
 * plus a default or given message and delegate to the overload that takes a ready error, which
 * performs the actual test. Every check returns the same ValidationObject so calls can be chained,
 * and each reads Value, which throws once a throwing object already holds errors.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent
{
    public static class GeneralExtender
    {
        /// <summary>
        /// Restricted to reference types; nullable value types use the NotNull in
        /// NullableExtensions, which also unwraps the value.
        /// </summary>
        [DebuggerHidden]
        public static ValidationObject<T> NotNull<T>(this ValidationObject<T> item, ValidationError error) where T : class
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (error == null) throw new ArgumentNullException(nameof(error));

            if (item.Value == null)
            {
                item.AddError(error);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<T> NotNull<T>(this ValidationObject<T> item, string errorCode = null) where T : class
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // The error is built before the test, even when Value turns out non-null, because the
            // overload taking a ValidationError requires a non-null error.
            return item.NotNull(ValidationError.Error(item.ArgName, $"{item.ArgName} cannot be null", errorCode));
        }

        [DebuggerHidden]
        public static ValidationObject<T> Must<T>(this ValidationObject<T> item, Predicate<T> predicate, ValidationError error)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));
            if (error == null) throw new ArgumentNullException(nameof(error));

            // The predicate receives Value as it is, including null, so it has to handle null
            // itself.
            if (!predicate(item.Value))
            {
                item.AddError(error);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<T> Must<T>(this ValidationObject<T> item, Predicate<T> predicate, string message, string errorCode = null, params object[] attributes)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            return item.Must(predicate, ValidationError.Error(item.ArgName, message, errorCode, attributes));
        }

        [DebuggerHidden]
        public static ValidationObject<T> Must<T>(this ValidationObject<T> item, Predicate<T> predicate)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // Default message, for example 'amount is not valid' for ArgName amount, with no error
            // code.
            return item.Must(predicate, ValidationError.Error(item.ArgName, $"{item.ArgName} is not valid", null));
        }

        [DebuggerHidden]
        public static ValidationObject<T> MustNot<T>(this ValidationObject<T> item, Predicate<T> predicate, ValidationError error)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));
            if (error == null) throw new ArgumentNullException(nameof(error));

            // Inverse of Must: the error is added when the predicate returns true.
            if (predicate(item.Value))
            {
                item.AddError(error);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<T> MustNot<T>(this ValidationObject<T> item, Predicate<T> predicate, string message, string errorCode = null, params object[] attributes)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            return item.MustNot(predicate, ValidationError.Error(item.ArgName, message, errorCode, attributes));
        }

        [DebuggerHidden]
        public static ValidationObject<T> In<T>(this ValidationObject<T> item, T[] collection, ValidationError error)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (error == null) throw new ArgumentNullException(nameof(error));
            if (collection == null) throw new ArgumentNullException(nameof(collection));

            // Null entries are skipped, so Equals is never called on null; each other entry's
            // Equals is given Value, so In(1, 2) with Value 3 adds an error.
            if (!collection.Any(x => x != null && x.Equals(item.Value)))
            {
                item.AddError(error);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<T> In<T>(this ValidationObject<T> item, string errorCode, params T[] collection)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            // The list in the message joins each entry's ToString, with null entries rendered as
            // empty text, giving for example 'status must be one of following values (A, B)'; the
            // collection itself is passed as the error attributes.
            string allowed = string.Join(", ", collection.Select(x => x?.ToString()));
            return item.In(collection, ValidationError.Error(item.ArgName, $"{item.ArgName} must be one of following values ({allowed})", errorCode, collection));
        }

        [DebuggerHidden]
        public static ValidationObject<T> In<T>(this ValidationObject<T> item, params T[] collection)
        {
            // The string cast makes null bind as errorCode rather than as an element of the params
            // array.
            return item.In((string)null, collection);
        }

        [DebuggerHidden]
        public static ValidationObject<T> NotIn<T>(this ValidationObject<T> item, T[] collection, ValidationError error)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (error == null) throw new ArgumentNullException(nameof(error));
            if (collection == null) throw new ArgumentNullException(nameof(collection));

            // Adds the error when an entry equals Value, so NotIn(0) with Value 0 fails.
            if (!collection.All(x => x != null && !x.Equals(item.Value)))
            {
                item.AddError(error);
            }
            return item;
        }

        [DebuggerHidden]
        public static ValidationObject<T> NotIn<T>(this ValidationObject<T> item, string errorCode, params T[] collection)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            string allowed = string.Join(", ", collection.Select(x => x?.ToString()));
            return item.NotIn(collection, ValidationError.Error(item.ArgName, $"{item.ArgName} must not be one of following values ({allowed})", errorCode, collection));
        }

        [DebuggerHidden]
        public static ValidationObject<T> NotIn<T>(this ValidationObject<T> item, params T[] collection)
        {
            // Same null cast as in In, selecting the errorCode overload.
            return item.NotIn((string)null, collection);
        }
    }
}
