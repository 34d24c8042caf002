using NorreRo.Acc.Models;
using NorreRo.Acc.ViewModels.Tests;
using PRIRONOR.Certificates.ACC.Models;

namespace NorreRo.Acc.ViewModels
{
    /// <summary> Eccentricity screen: one test at the eccentricity load. </summary>
    public class EccentricityViewModel : AccBaseTestRunViewModel
    {
        public EccentricityViewModel(IAccCertificate certificate, string screenName) : base(certificate, screenName)
        {
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            ClearTests();
            AddTest(new EccentricityTestViewModel(this, 1, AccTestLoads.Eccentricity(CurrentCertificate)));
        }
    }
}
