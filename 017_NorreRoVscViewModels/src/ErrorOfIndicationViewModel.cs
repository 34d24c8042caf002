using NorreRo.Vsc.ViewModels.Tests;
using PRIRONOR.Certificates.VSC.Models;

namespace NorreRo.Vsc.ViewModels
{
    /// <summary>
    /// The error-of-indication screen: one test with the rising (and, when chosen, falling) points
    /// that the test selection set.
    /// </summary>
    public class ErrorOfIndicationViewModel : VsBaseTestRunViewModel
    {
        public ErrorOfIndicationViewModel(IVsCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new VscCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        public override void InitializeViewModel()
        {
            // Opening this screen on its as-found pass marks that pass performed, as the
            // eccentricity screen does (without eccentricity the final screen filed a calibration).
            if ((StoredOption ?? CurrentCertificate.CurrentOption) == PRIRONOR.Certificates.Common.Models.Options.AsFound)
                CurrentCertificate.AsFoundPerformed = true;
            base.InitializeViewModel();

            var run = CurrentCertificate.ErrorOfIndication;
            ClearTests();
            AddTest(new ErrorOfIndicationTestViewModel(this, 1, run.IncreasingTestPoints, run.PerformDecreasing, run.DecreasingTestPoints));
        }

        public override bool ShouldDisplay()
        {
            return base.ShouldDisplay() && CurrentCertificate.PerformErrorOfIndication;
        }
    }
}
