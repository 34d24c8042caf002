/*
 * Validates the options screen. IsFocusValid must be true and both selections must be set, while
 * the contact name, email and phone are optional but limited to 25, 50 and 20 characters.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Processes.Implementations;

namespace NorreRo.CwPv.ViewModels
{
    public class OptionsViewModelValidator : MiraCalBaseValidator<OptionsViewModel>
    {
        public OptionsViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
            RuleFor(x => x.SelectedToleranceDivision).NotNull()
                   .WithMessage("EmptySpecification");
            RuleFor(x => x.SelectedSpecificationSource).NotNull()
                .WithMessage("EmptyToleranceType");
            // A minimum length of 0 lets each contact field stay empty.
            RuleFor(x => x.ContactName).Length(0, 25)
                .WithMessage("ContactNameValidation");
            RuleFor(x => x.ContactEmail).Length(0, 50)
                .WithMessage("ContactEmailValidation");
            RuleFor(x => x.ContactPhone).Length(0, 20)
                .WithMessage("ContactPhoneValidation");
        }
    }
}
