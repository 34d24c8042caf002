using NorreRo.Vsc.ViewModels.Tests;
using PRIRONOR.Certificates.VSC.Models;

namespace NorreRo.Vsc.ViewModels
{
    /// <summary>
    /// The strain load screen: one test with the number of points the test selection set.
    /// </summary>
    public class StrainLoadViewModel : VsBaseTestRunViewModel
    {
        public StrainLoadViewModel(IVsCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new VscCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        public override void InitializeViewModel()
        {
            // Opening this screen on its as-found pass marks that pass performed, as the
            // eccentricity screen does (with strain load alone the final screen filed a calibration).
            if ((StoredOption ?? CurrentCertificate.CurrentOption) == PRIRONOR.Certificates.Common.Models.Options.AsFound)
                CurrentCertificate.AsFoundPerformed = true;
            base.InitializeViewModel();

            ClearTests();
            AddTest(new StrainLoadTestViewModel(this, 1, CurrentCertificate.StrainLoad.TestPoints));
        }

        public override bool ShouldDisplay()
        {
            return base.ShouldDisplay() && CurrentCertificate.PerformStrainLoad;
        }
    }
}
