using NorreRo.Acc.Models;
using NorreRo.Acc.ViewModels.Tests;
using PRIRONOR.Certificates.ACC.Models;

namespace NorreRo.Acc.ViewModels
{
    /// <summary> Repeatability screen: one test per repeatability load, each with the device's number of readings. </summary>
    public class RepeatabilityViewModel : AccBaseTestRunViewModel
    {
        public RepeatabilityViewModel(IAccCertificate certificate, string screenName) : base(certificate, screenName)
        {
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            ClearTests();
            var readings = AccTestLoads.RepeatabilityReadings(CurrentCertificate);
            var position = 1;
            foreach (var load in AccTestLoads.Repeatability(CurrentCertificate))
                AddTest(new RepeatabilityTestViewModel(this, position++, load, readings));
        }
    }
}
