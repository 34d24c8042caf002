using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// A section's answer: empty when not given, else one of its answer list's names.
    /// </summary>
    internal static class PMAnswer
    {
        public static T From<T>(string value, Func<string, Result<T, IValidationState>> create) where T : class =>
            string.IsNullOrEmpty(value) ? null : create(value).Match(x => x, _ => null);

        public static IEnumerable<ValidationError> Errors<T>(string value, Func<string, Result<T, IValidationState>> create) =>
            string.IsNullOrEmpty(value) ? Enumerable.Empty<ValidationError>() : create(value).Match(_ => Enumerable.Empty<ValidationError>(), e => e.ToErrors());
    }
}
