/*
 * Adds NotDefault checks to fluent validation objects for value types: when the value equals its
 * type's default, an error naming the argument is recorded. Each check returns the same object, so
 * calls can be chained.
 */
namespace NorreRo.Common.Domain.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
    using Titrators.Extensions;

    public static class ValidationObjectExtensions
    {
        private const string NotDefaultErrorMessage = "Parameter {0} cannot contain a default value";

        public static ValidationObject<T?> NotDefault<T>(
            this ValidationObject<T?> item,
            string errorCode = null) where T : struct
        {
            item.ThrowIfNull(nameof(item));

            // A null nullable value is left alone, so only a value that is present and equals
            // default adds an error, e.g. 0 for an int? argument.
            if (item.Value.HasValue)
            {
                if (EqualityComparer<T>.Default.Equals(item.Value.Value, default))
                {
                    item.AddError(string.Format(CultureInfo.InvariantCulture, NotDefaultErrorMessage, item.ArgName), errorCode);
                }
            }

            return item;
        }

        public static ValidationObject<T> NotDefault<T>(
            this ValidationObject<T> item,
            string errorCode = null) where T : struct
        {
            item.ThrowIfNull(nameof(item));

            // For a non-nullable struct the default, such as 0 or Guid.Empty, always adds the
            // error; errorCode is passed on even when it is null.
            if (EqualityComparer<T>.Default.Equals(item.Value, default))
            {
                item.AddError(string.Format(CultureInfo.InvariantCulture, NotDefaultErrorMessage, item.ArgName), errorCode);
            }

            return item;
        }
    }
}
