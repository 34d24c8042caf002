/*
 * Limits Comments on the 2800SI criteria view model to 500 characters, reporting the
 * "RuleMaxLen500_Comments" message key.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PSCR.ViewModels.SiteQualification
{
    public class InstallationSiteEnvironmentCriteria_2800SI_VMValidator : MiraCalBaseValidator<InstallationSiteEnvironmentCriteria_2800SI_VM>
    {
        public InstallationSiteEnvironmentCriteria_2800SI_VMValidator()
        {
            RuleFor(x => x.Comments).Length(0, 500).WithMessage("RuleMaxLen500_Comments");
        }
    }
}
