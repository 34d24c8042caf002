/*
 * Validation rules for the modules screen: the focus flag must be true while editing is enabled,
 * and the module count must be chosen.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.FLV.ViewModels
{
    public class ModulesViewModelValidator : MiraCalBaseValidator<ModulesViewModel>
    {
        public ModulesViewModelValidator()
        {
            #region Truth Shall Win Messages

            #region Global focus message
            this.RuleFor(x => x.IsFocusValid)
                .Equal(true)
                .When(x => x.IsEditingEnabled)
                .WithMessage("AllFieldsRequireVerification");
            #endregion

            // NotNull accepts zero, so 0 passes as a valid number of modules.
            this.RuleFor(x => x.NumberOfModules)
                .NotNull().WithMessage("NumberOfModulesRequired");
            #endregion
        }
    }
}
