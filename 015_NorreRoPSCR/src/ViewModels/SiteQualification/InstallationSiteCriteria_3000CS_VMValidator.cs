/*
 * Limits Comments on the 3000CS site-criteria view model to 100 characters, reporting
 * RuleMaxLen100_Comments when longer.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PSCR.ViewModels.SiteQualification
{
    public class InstallationSiteCriteria_3000CS_VMValidator : MiraCalBaseValidator<InstallationSiteCriteria_3000CS_VM>
    {
        public InstallationSiteCriteria_3000CS_VMValidator()
        {
            RuleFor(x => x.Comments).Length(0, 100).WithMessage("RuleMaxLen100_Comments");
        }
    }
}
