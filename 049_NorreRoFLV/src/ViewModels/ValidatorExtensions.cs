using System;
using FluentValidation;
using FluentValidation.Results;

namespace NorreRo.FLV.ViewModels
{
    /// <summary>
    /// A validator's rule over the whole view model that returns its failure, or null when it holds
    /// (the form the results screen's sticker serial number rule is written in).
    /// </summary>
    internal static class ValidatorExtensions
    {
        public static void Custom<T>(this AbstractValidator<T> validator, Func<T, ValidationFailure> rule)
        {
            validator.RuleFor(x => x).Custom((x, context) =>
            {
                var failure = rule(x);
                if (failure != null) context.AddFailure(failure);
            });
        }
    }
}
