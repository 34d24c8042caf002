/*
 * FluentValidation rules for one environmental condition's description text.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.DIM.Models;

namespace NorreRo.Dimensioning.ViewModel.ApplicationDetails
{
    public class ConditionViewModelValidator : BaseValidator<ConditionViewModel>
    {
        private const int OtherDescriptionMaxLength = 50;


        public ConditionViewModelValidator()
        {
            // The description is required only when the item is checked and is the Other
            // condition. The 50-character cap applies in every case, with null counting as empty.
            RuleFor(x => x.OtherDescription)
                .Must((vm, p) =>
                        !vm.IsChecked
                        || vm.EnvironmentCondition != ConditionOption.Other
                        || !string.IsNullOrWhiteSpace(p))
                .WithMessage("OtherEnvironmetConditionMustBeFilledValidation")
                .Must((vm, p) => (p ?? "").Length <= OtherDescriptionMaxLength)
                .WithMessage("{0}", x => string.Format(x.Translations["OtherEnvironmetConditionLengthValidation"], OtherDescriptionMaxLength));
        }
    }
}
