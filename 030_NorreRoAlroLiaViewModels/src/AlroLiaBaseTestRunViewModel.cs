/*
 * Base class for this module's test-run view models over IOVscCertificate; it reports user
 * acceptance as granted unless a subclass overrides it.
 */
using PRIRONOR.Certificates.ALROLIA.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.AlroLia.ViewModels
{
    public class AlroLiaBaseTestRunViewModel : BaseTestRunViewModel<IOVscCertificate>
    {
        protected AlroLiaBaseTestRunViewModel(IOVscCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
        }

        public override bool GetUserAcceptance()
        {
            return true;
        }
    }
}
