using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.ALROLIA.Models.Specification;

namespace NorreRo.AlroLia.Common
{
    /// <summary>
    /// Base test validator for ALROLIA test view models of type TV.
    /// </summary>
    public abstract class AlroLiaTestValidator<TV> : MiraCalBaseTestValidator<TV, IOVscCertificate>
        where TV : BaseTestViewModel<IOVscCertificate>
    {
        protected AlroLiaTestValidator()
        {
        }
    }
}
