/*
 * FluentValidation rule sets for the two kinds of customer tolerance row: each constructor
 * registers rules that require the paired values to be entered together, keep each entered value
 * inside the row's own Minimum to Maximum range, and, for error-of-indication rows, keep tare plus
 * test load within Maximum. A row with none of these values entered passes every rule.
 */
using System.Collections.Generic;
using FluentValidation;
using FluentValidation.Results;
using NorreRo.Core.Common;
using NorreRo.Dkd.ViewModels;
using CustomerToleranceViewModel = NorreRo.Dkd.ViewModels.CustomerToleranceViewModel;
using System.Windows;

namespace NorreRo.Dkd.ViewModels
{
    //Validator base on customer tolerance validation
    public class RepeatabilityToleranceItemValidator :
        BaseValidator<CustomerToleranceViewModel.RepeatabilityToleranceItem>
    {
        /// <summary>
        /// Tolerance and test load are required only as a pair, so each rule fires only when the
        /// other value is present.
        /// </summary>
        public RepeatabilityToleranceItemValidator()
        {
            RuleFor(x => x.Tolerance)
                .NotNull()
                .When(x => x.TestLoad.HasValue)
                .WithMessage("ToleranceRequired");

            RuleFor(x => x.TestLoad)
                .NotNull()
                .When(x => x.Tolerance.HasValue)
                .WithMessage("TestLoadRequired");

            // The range is inclusive. With Minimum 1 and Maximum 10, a load of 10 passes and 10.5
            // fails. The When guard keeps an empty load from being range-checked.
            RuleFor(x => x.TestLoad)
                .Must((x, load) =>
                    load >= x.Minimum &&
                    load <= x.Maximum)
                .When(x => x.TestLoad.HasValue)
                .WithMessage("TestLoadOutsideRange");
        }

    }

    public class ErrorOfIndicationToleranceItemValidator :
        BaseValidator<CustomerToleranceViewModel.ErrorOfIndicationToleranceItem>
    {
        public ErrorOfIndicationToleranceItemValidator()
        {
            // An entered tare makes both tolerance and test load required.
            RuleFor(x => x.Tolerance)
                .NotNull()
                .When(x => x.Tare.HasValue)
                .WithMessage("ToleranceRequired");

            RuleFor(x => x.TestLoad)
                .NotNull()
                .When(x => x.Tare.HasValue)
                .WithMessage("TestLoadRequired");

            RuleFor(x => x.Tolerance)
                .NotNull()
                .When(x => x.TestLoad.HasValue)
                .WithMessage("ToleranceRequired");

            RuleFor(x => x.TestLoad)
                .NotNull()
                .When(x => x.Tolerance.HasValue)
                .WithMessage("TestLoadRequired");

            RuleFor(x => x.TestLoad)
                .Must((x, load) =>
                    load >= x.Minimum &&
                    load <= x.Maximum)
                .When(x => x.TestLoad.HasValue)
                .WithMessage("TestLoadOutsideRange");

            // Tare is checked against the same Minimum and Maximum as the test load.
            RuleFor(x => x.Tare)
                .Must((x, load) =>
                    load >= x.Minimum &&
                    load <= x.Maximum)
                .When(x => x.Tare.HasValue)
                .WithMessage("TareOutsideRange");

            // This check and the next use the same predicate on both properties, so the error
            // shows on each field. With Maximum 100, tare 40 and load 70 give 110 and fail.
            RuleFor(x => x.Tare)
                .Must((x, load) =>
                        x.Tare.GetValueOrDefault() +
                        x.TestLoad.GetValueOrDefault() <= x.Maximum)
                .When(x => x.TestLoad.HasValue && x.Tare.HasValue)
                .WithMessage("CombinationOutsideRange");

            RuleFor(x => x.TestLoad)
                .Must((x, load) =>
                        x.Tare.GetValueOrDefault() +
                        x.TestLoad.GetValueOrDefault() <= x.Maximum)
                .When(x => x.TestLoad.HasValue && x.Tare.HasValue)
                .WithMessage("CombinationOutsideRange");
        }

    }
}
