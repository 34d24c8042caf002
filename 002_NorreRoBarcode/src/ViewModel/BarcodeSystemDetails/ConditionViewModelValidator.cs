/*
 * Validates a condition's free-text description: it must be filled only when the condition is
 * checked and of type Other, and it may never exceed the maximum length, with that limit inserted
 * into a translated message.
 */
using FluentValidation;
using NorreRo.Barcode.Model;
using NorreRo.Core.Common;

namespace NorreRo.Barcode.ViewModel.BarcodeSystemDetails
{
    /// <summary>
    /// Class that implements validation rules for <see cref="ConditionViewModel"/>
    /// </summary>
    public class ConditionViewModelValidator : BaseValidator<ConditionViewModel>
    {
        private const int OtherDescriptionMaxLength = 50;

        /// <summary>
        /// Constructor for the class
        /// </summary>
        public ConditionViewModelValidator()
        {
            // Null counts as empty for the length check, so it passes; a 51-character text fails
            // even when the condition is unchecked.
            RuleFor(x => x.OtherDescription)
                .Must((vm, p) => !vm.IsChecked || vm.EnvironmentCondition != BarcodeConditionType.Other || !string.IsNullOrWhiteSpace(p))
                .WithMessage("OtherEnvironmetConditionMustBeFilledValidation")
                .Must((vm ,p) => (p ?? "").Length <= OtherDescriptionMaxLength)
                .WithMessage("{0}", x => string.Format(x.Translations["OtherEnvironmetConditionLengthValidation"], OtherDescriptionMaxLength));
        }
    }
}
