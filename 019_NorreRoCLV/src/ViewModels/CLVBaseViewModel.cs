using NorreRo.CLV.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// Base of the legal-inspection screens: each edits the one CLV certificate and checks the
    /// specification's changes as the technician moves on.
    /// </summary>
    public abstract class CLVBaseViewModel : MiraCalBaseViewModel<ICLVCertificate>, IFailingCert
    {
        protected CLVBaseViewModel()
        {
        }

        protected CLVBaseViewModel(ICLVCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);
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

        /// <summary>
        /// Skips every test of both passes (the device is not to be tested further): the
        /// certificate goes on to its results.
        /// </summary>
        protected void SkipAsFoundAsLeftTests()
        {
            var certificate = CurrentCertificate;
            certificate.SkipAsFoundTests = certificate.SkipAsFoundDeviceConfiguration = certificate.SkipAsFoundRepeatability =
                certificate.SkipAsFoundErrorOfIndicationStrain = certificate.SkipAsFoundPerformance = certificate.SkipAsFoundStrainLoad = true;
            certificate.SkipAsLeftTests = certificate.SkipAsLeftDeviceConfiguration = certificate.SkipAsLeftRepeatability =
                certificate.SkipAsLeftErrorOfIndicationStrain = certificate.SkipAsLeftPerformance = certificate.SkipAsLeftStrainLoad = true;
        }
    }
}
