using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.ALROLIA.Models.Specification;

namespace NorreRo.AlroLia.Common
{
    /// <summary>
    /// Base reading validator for ALROLIA readings; TR is the reading view model and TV its owning
    /// test view model.
    /// </summary>
    public abstract class AlroLiaReadingValidator<TR, TV> : MiraCalBaseReadingValidator<TR, TV, IOVscCertificate>
        where TR : BaseReadingViewModel<TV, IOVscCertificate>
        where TV : BaseTestViewModel<IOVscCertificate>
 
    {
        protected AlroLiaReadingValidator()
        {
        }

    }
}
