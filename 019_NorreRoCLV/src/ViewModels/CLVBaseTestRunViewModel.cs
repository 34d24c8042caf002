using NorreRo.CLV.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// Base of the legal-inspection test screens (eccentricity, error of indication, repeatability,
    /// strain load), each holding its tests.
    /// </summary>
    public abstract class CLVBaseTestRunViewModel : BaseTestRunViewModel<ICLVCertificate>, IFailingCert
    {
        protected CLVBaseTestRunViewModel(ICLVCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdateTranslations(false);
        }

        public override bool GetUserAcceptance()
        {
            return true;
        }

        /// <summary> Marks the screen failed; a screen whose failure skips other tests says which. </summary>
        public virtual void FailScreen()
        {
        }
    }
}
