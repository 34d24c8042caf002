/*
 * Declares FluentValidation rules for the dynamic weight test view model and its reading rows. The
 * test-level rules require focus verification and a positive readability. The row rules bound
 * nominal weight and deviation by the row's optional Min and Max, limit speed, weighing count and
 * product text lengths, and report Warn results as warnings through the MessageType.Warning state.
 */
using FluentValidation;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CwPv.ViewModels.Tests
{
    public class DynamicWeightTestViewModelValidator : CwPvTestValidator<DynamicWeightTestViewModel>
    {
        public DynamicWeightTestViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
            RuleFor(x => x.Readability).Must((vm, m) => m > 0);
        }
    }

    public class DynamicWeightTestViewModelReadingItemValidator : CwPvReadingValidator<DynamicWeightTestViewModel.ReadingItem, DynamicWeightTestViewModel>
    {
        public DynamicWeightTestViewModelReadingItemValidator()
        {
            // Each bound is checked only when it is set, and the check uses almost-equal
            // comparison, so a value that differs from Min or Max only by rounding still passes.
            RuleFor(x => x.NominalWeight).Must((x, l) => (!x.Min.HasValue || l.GreaterThanOrAlmostEqual(x.Min)) && (!x.Max.HasValue || l.LessThanOrAlmostEqual(x.Max))).WithMessage("NominalValueOutsideRange");
            // Together with the next rule, speed must lie strictly between 0 and 10000.
            RuleFor(x => x.Speed).LessThan(10000).WithMessage("SpeedOutsideRange");
            RuleFor(x => x.Speed).GreaterThan(0).WithMessage("SpeedNegative");
            RuleFor(x => x.NumberOfWeighings).GreaterThan(0).WithMessage("NumberOfWeighingsNegative");
            RuleFor(x => x.Product).Length(1, 20).WithMessage("ProductOutsideRange");
            RuleFor(x => x.ProductNumber).Length(1, 20).WithMessage("ProductNumberOutsideRange");
            RuleFor(x => x.Deviation).Must((x, l) => (!x.Min.HasValue || l.GreaterThanOrAlmostEqual(x.Min)) && (!x.Max.HasValue || l.LessThanOrAlmostEqual(x.Max))).WithMessage("DeviationOutsideRange");
            RuleFor(x => x.DeviationResult).Must(x => x != IndicationResult.Warn).WithState(x => MessageType.Warning).WithMessage("WarningMessage");
            RuleFor(x => x.MeanValueResult).Must(x => x != IndicationResult.Warn).WithState(x => MessageType.Warning).WithMessage("MVToleranceWarn");
        }
    }
}
