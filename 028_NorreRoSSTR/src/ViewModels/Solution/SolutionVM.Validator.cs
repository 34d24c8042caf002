/*
 * Validates the solution screen's comment text and rejects any comment longer than 500 characters.
 */
using FluentValidation;
using NorreRo.Core.Common;
using System.Text;

namespace NorreRo.SSTR.ViewModels.Solution
{
    public class SolutionVMValidator : MiraCalBaseValidator<SolutionVM>
    {
        public SolutionVMValidator()
        {
            RuleFor(x => x.Comments).Length(0, 500).WithMessage("RuleMaxLen_Comments");
        }
    }
}
