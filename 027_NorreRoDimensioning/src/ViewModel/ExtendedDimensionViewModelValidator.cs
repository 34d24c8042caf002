/*
 * Checks that each of an ExtendedDimensionViewModel's three values lies between its minimum and
 * maximum bound, using near-equality comparisons at both ends.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.ViewModel
{
    public class ExtendedDimensionViewModelValidator : BaseValidator<ExtendedDimensionViewModel>
    {
        public ExtendedDimensionViewModelValidator()
        {
            // A null value is compared as 0, so a cleared height fails whenever the minimum height
            // is above 0.
            RuleFor(x => x.Height).Must((vm, p) => p.GetValueOrDefault().GreaterThanOrAlmostEqual(vm.MinDimension.Height) && p.GetValueOrDefault().LessThanOrAlmostEqual(vm.MaxDimension.Height)).
                When(vm => vm.MinDimension != null && vm.MaxDimension != null).
                WithMessage("HeightInRangeValidation");

            RuleFor(x => x.Width).Must((vm, p) => p.GetValueOrDefault().GreaterThanOrAlmostEqual(vm.MinDimension.Width) && p.GetValueOrDefault().LessThanOrAlmostEqual(vm.MaxDimension.Width)).
                When(vm => vm.MinDimension != null && vm.MaxDimension != null).
                WithMessage("WidthInRangeValidation");

            RuleFor(x => x.Length).Must((vm, p) => p.GetValueOrDefault().GreaterThanOrAlmostEqual(vm.MinDimension.Length) && p.GetValueOrDefault().LessThanOrAlmostEqual(vm.MaxDimension.Length)).
                When(vm => vm.MinDimension != null && vm.MaxDimension != null).
                WithMessage("LengthInRangeValidation");

        }
    }
}
