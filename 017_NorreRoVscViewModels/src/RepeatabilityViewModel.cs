/*
 * Drives the repeatability screen of a vehicle scale certificate. On initialization it replaces
 * the tests with one repeatability test seeded from the certificate's test points. When the screen
 * is left, it copies that test's points back to the certificate if they differ. The screen is
 * shown only when the certificate requests repeatability.
 */
using NorreRo.Vsc.ViewModels.Tests;
using PRIRONOR.Certificates.VSC.Models;

namespace NorreRo.Vsc.ViewModels
{
    public class RepeatabilityViewModel : VsBaseTestRunViewModel
    {
        public RepeatabilityViewModel(IVsCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new VscCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            OnLeaving += Leaving;
        }

        private void Leaving()
        {
            var repTest = CurrentTest as RepeatabilityTestViewModel;

            if (repTest != null && repTest.TestPoints != CurrentCertificate.Repeatability.TestPoints)
            {
                CurrentCertificate.Repeatability.TestPoints = repTest.TestPoints;
            }
        }

        public override void InitializeViewModel()
        {
            CurrentCertificate.CurrentOption = 0;

            base.InitializeViewModel();

            ClearTests();
            AddTest(new Tests.RepeatabilityTestViewModel(this, 1, CurrentCertificate.Repeatability.TestPoints));
        }

        public override bool ShouldDisplay()
        {
            return base.ShouldDisplay() && CurrentCertificate.PerformRepeatability;
        }
    }
}
