using NorreRo.Acc.Models;
using NorreRo.Acc.ViewModels.Tests;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Acc.ViewModels
{
    /// <summary>
    /// Error of indication screen: one test over the method's points (the manufacturer's test
    /// under the manufacturer annex).
    /// </summary>
    public class ErrorOfIndicationViewModel : AccBaseTestRunViewModel
    {
        public ErrorOfIndicationViewModel(IAccCertificate certificate, string screenName) : base(certificate, screenName)
        {
            // As left, the points take the loads of the as-found pass as performed each time the screen is entered
            // (it may have been built before that pass, as a resume builds it from the worksheet).
            OnEntering += () => { if (Option == Options.AsLeft) CurrentTest?.Restore(); };
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            ClearTests();
            var loads = AccTestLoads.ErrorOfIndication(CurrentCertificate);
            AddTest(CurrentCertificate.SelectedToleranceAnnex.HasFlag(ToleranceType.Manufacturer)
                ? new ManufacturerErrorOfIndicationTestViewModel(this, 1, loads)
                : new ErrorOfIndicationTestViewModel(this, 1, loads));
        }
    }
}
