/*
 * Rejects Comments longer than 500 characters on the 3000CS criteria view model, reporting the
 * "RuleMaxLen500_Comments" message key.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PSCR.ViewModels.SiteQualification
{
    public class InstallationSiteEnvironmentCriteria_3000CS_VMValidator : MiraCalBaseValidator<InstallationSiteEnvironmentCriteria_3000CS_VM>
    {
        public InstallationSiteEnvironmentCriteria_3000CS_VMValidator()
        {
            RuleFor(x => x.Comments).Length(0, 500).WithMessage("RuleMaxLen500_Comments");
        }
    }
}
