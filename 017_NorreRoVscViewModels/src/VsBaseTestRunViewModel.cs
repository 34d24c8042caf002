/*
 * Ties the shared test-run view model to vehicle scale certificates, and GetUserAcceptance returns
 * true without asking the user.
 */
using PRIRONOR.Certificates.VSC.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.Vsc.ViewModels
{
    public class VsBaseTestRunViewModel : BaseTestRunViewModel<IVsCertificate>
    {
        protected VsBaseTestRunViewModel(IVsCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
        }

        public override bool GetUserAcceptance()
        {
            return true;
        }
    }
}
