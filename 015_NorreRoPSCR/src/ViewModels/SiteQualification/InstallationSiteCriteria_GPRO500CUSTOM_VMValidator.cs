/*
 * Validator for the GPRO500CUSTOM site-criteria view model that adds no rules beyond what its base
 * defines.
 */
using NorreRo.Core.Common;
using NorreRo.Core.Extensions;

namespace NorreRo.PSCR.ViewModels.SiteQualification
{
    public class InstallationSiteCriteria_GPRO500CUSTOM_VMValidator : MiraCalBaseValidator<InstallationSiteCriteria_GPRO500CUSTOM_VM>
    {
        public InstallationSiteCriteria_GPRO500CUSTOM_VMValidator()
        {
        }
    }
}
