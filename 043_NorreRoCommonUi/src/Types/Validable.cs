/*
 * Pairs a value with its validation errors as a value object, so two instances are equal when
 * their values and their errors, in order, are equal.
 */
namespace NorreRo.CommonUi.Types
{
    using System.Collections.Generic;
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    public class Validable<T> : ValueObject
    {
        public T Value { get; }
        public IReadOnlyCollection<ValidationError> Errors { get; }

        public Validable(T value, params ValidationError[] errors)
        {
            Value = value;
            // An explicit null becomes an empty array, so Errors and the equality loop never see
            // null.
            Errors = errors ?? new ValidationError[]{};
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
            foreach (var error in Errors)
            {
                yield return error;
            }
        }
    }
}
