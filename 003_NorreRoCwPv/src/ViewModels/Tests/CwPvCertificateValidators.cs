/*
 * Defines FluentValidation rules for the linearity test view model and for each of its reading
 * items. The test-level rules require `IsFocusValid` to be true and `Readability` to lie within
 * its range. The item-level rules check each value against its own optional lower and upper
 * bounds, using the tolerant comparisons from `Utils`.
 */
using System.Linq;
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CwPv.ViewModels.Tests
{
    public class LinearityTestViewModelValidator : CwPvTestValidator<LinearityTestViewModel>
    {
        public LinearityTestViewModelValidator()
        {
            // The message passed here is a key string, used as given.
            this.RuleFor(x => x.IsFocusValid)
                .Equal(true)
                .WithMessage("AllFieldsRequireVerification");

            // Readability must be positive and strictly below the first reading's Max; with no
            // readings there is no Max and the rule fails.
            this.RuleFor(x => x.Readability)
                .Must((x, l) => (x.Readability > 0) && x.Readability < x.Readings.FirstOrDefault()?.Max);
        }
    }

    public class LinearityTestViewModelReadingItemValidator : CwPvReadingValidator<LinearityTestViewModel.ReadingItem, LinearityTestViewModel>
    {
        public LinearityTestViewModelReadingItemValidator()
        {
            // A missing bound means no limit on that side. The "almost" comparisons also accept
            // values just past a bound. For example, with `Min` 10 and `Max` 20, both 10 and 20
            // pass.
            this.RuleFor(x => x.TestLoad)
                .Must((x, l) => (!x.Min.HasValue || l.GreaterThanOrAlmostEqual(x.Min)) &&
                                (!x.Max.HasValue || l.LessThanOrAlmostEqual(x.Max)));

            // `Tolerance` is checked against the same `Min`/`Max` as `TestLoad`, while `Reading`
            // below uses its own `ReadingMin`/`ReadingMax`.
            this.RuleFor(x => x.Tolerance)
                .Must((x, l) => (!x.Min.HasValue || l.GreaterThanOrAlmostEqual(x.Min)) &&
                                (!x.Max.HasValue || l.LessThanOrAlmostEqual(x.Max)));

            this.RuleFor(x => x.Reading)
                .Must((x, l) => (!x.ReadingMin.HasValue || l.GreaterThanOrAlmostEqual(x.ReadingMin)) &&
                                (!x.ReadingMax.HasValue || l.LessThanOrAlmostEqual(x.ReadingMax)));
        }
    }
}
