/*
 * Base class for USP test-run screens. It binds the base test-run view model to IUspCertificate
 * and always reports user acceptance.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.USP.Models;

namespace NorreRo.Usp.ViewModels
{
    public abstract class UspBaseTestRunViewModel : BaseTestRunViewModel<IUspCertificate>
    {
        protected UspBaseTestRunViewModel(IUspCertificate certificate, string screenName) : base(certificate, screenName)
        {
        }
        
        public override bool GetUserAcceptance()
        {
            // Returns true unconditionally, so USP test runs never ask for acceptance.
            return true;
        }
    }
}
