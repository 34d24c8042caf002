/*
 * Adds to the base approval-number length rule a check that no other head in the parent's list has
 * the same serial number, ignoring case.
 */
using FluentValidation;

namespace NorreRo.Dimensioning.ViewModel.SystemDetails
{
    public class AdditionalDimensioningHeadViewModelValidator : SystemComponentBaseViewModelValidator<AdditionalDimensioningHeadViewModel>
    {
        public AdditionalDimensioningHeadViewModelValidator()
        {
            RuleFor(x => x.SerialNumber)
                 .Must((vm, p) => !vm.IsDuplicated)
                 .WithMessage("DimHeadsSerialNumberMustBeUnique");
        }
    }
}
