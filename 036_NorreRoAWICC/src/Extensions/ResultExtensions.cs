/*
 * Splits the errors of a failed Result<Unit, IValidationState> into validations and hints, based
 * on whether an error carries a string attribute equal to Type.Hint, ignoring case. Both public
 * methods go through GetErrors, so a successful result yields two empty collections.
 */
using System;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.AWICC.Extensions
{
    internal static class ResultExtensions
    {
        private const string HintAttribute = "Type.Hint";

        internal static ValidationErrorCollection GetValidations(this Result<Unit, IValidationState> result)
        {
            // All over an empty sequence is true, so an error with no string attribute counts as a
            // validation; OfType skips attributes that are not strings.
            return new ValidationErrorCollection(from x in result.GetErrors() where x.Attributes.OfType<string>().All(c => !c.Equals(HintAttribute, StringComparison.OrdinalIgnoreCase)) select x);
        }

        internal static ValidationErrorCollection GetHints(this Result<Unit, IValidationState> result)
        {
            // This is the complement of GetValidations, so each error lands in exactly one of the
            // two collections; an attribute of "type.hint" also makes it a hint.
            return new ValidationErrorCollection(from x in result.GetErrors() where x.Attributes.OfType<string>().Any(c => c.Equals(HintAttribute, StringComparison.OrdinalIgnoreCase)) select x);
        }

        private static ValidationErrorCollection GetErrors(this Result<Unit, IValidationState> result)
        {
            return !result.IsFailure ? ValidationErrorCollection.Empty : result.Error.ToErrors();
        }
    }
}
