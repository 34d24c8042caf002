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
