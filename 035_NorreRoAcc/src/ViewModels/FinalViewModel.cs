using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Acc.ViewModels
{
    /// <summary>
    /// Final screen: the stage's summary (minimum weights, GWP, uncertainty) is computed from the
    /// tests' stored readings, and the verdicts of the tests are shown before the certificate is
    /// saved and closed.
    /// </summary>
    public class FinalViewModel : AccBaseViewModel
    {
        public FinalViewModel(IAccCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Footer = new AccFinalFooterViewModel(this);
        }

        public override bool IsFinalViewModel => true;

        /// <summary> The worst verdict of the error of indication readings as found. </summary>
        public IndicationResult ErrorOfIndicationResult => CurrentCertificate.ErrorOfIndication.AsFoundToleranceResult;

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // The certificate in work is the ACC certificate, an ICertificate as well.
            foreach (var option in ((ICertificate)CurrentCertificate).GetCurrentMappedOptions())
                CurrentCertificate.SaveSummaryInformation(option);
            RaisePropertyChanged(() => ErrorOfIndicationResult);
        }

        protected override void Save()
        {
            base.Save();
            // A worksheet stays open: it is resumed as the final certificate.
            CurrentCertificate.Complete = !CurrentCertificate.IsWorksheet;
            // The checksum is computed last, over the certificate with its completion flag set.
            CurrentCertificate.Checksum = CurrentCertificate.Serialize().CalculateChecksum();
        }
    }
}
