/*
 * Adds helpers that lift a validation Result holding either alternative into a Result holding a
 * two-way OneOf. It also tests the Id of whichever entity a OneOf holds.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Extensions
{
    using CSharpFunctionalExtensions;
    using DDD.Core.Domain.Validation;
    using Domain.Common;

    public static class OneOfExtensions
    {
        /// <summary>
        /// This overload and the next differ only in whether the successful value is the first or
        /// the second alternative. Map applies the conversion only on success and passes a failure
        /// through unchanged.
        /// </summary>
        public static Result<OneOf<T1, T2>, IValidationState> ToOneOf<T1, T2>(this Result<T1, IValidationState> result)
        {
            return result.Map(obj => (OneOf<T1, T2>) obj);
        }

        public static Result<OneOf<T1, T2>, IValidationState> ToOneOf<T1, T2>(this Result<T2, IValidationState> result)
        {
            return result.Map(obj => (OneOf<T1, T2>) obj);
        }

        /// <summary>
        /// Match picks the branch for whichever alternative is present. The same predicate is then
        /// applied to that entity's Id, so both alternatives must share the key type.
        /// </summary>
        public static bool MatchKey<TKey, T1, T2>(this OneOf<T1, T2> oneOf,
                                                  System.Func<TKey, bool> predicate)
            where TKey : System.IComparable<TKey>
            where T1 : Entity<TKey>
            where T2 : Entity<TKey>
        {
            return oneOf.Match
            (
                item1 => predicate(item1.Id),
                item2 => predicate(item2.Id)
            );
        }
    }
}
