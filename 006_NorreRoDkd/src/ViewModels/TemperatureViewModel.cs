/*
 * Runs a single temperature test. The screen appears only when the device is a dryer and a
 * thermometer has been selected.
 */
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.ViewModels.Tests;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels
{
    public sealed class TemperatureViewModel : DkdBaseTestRunViewModel
    {
        public TemperatureViewModel(IDkdCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new DkdCertificateHeaderViewModel(this, screenName);
            Footer = new DkdGenericFooterViewModel(this);
        }

        public override bool ShouldDisplay()
        {
            return CurrentCertificate.Device.IsDryer && CurrentCertificate.SelectedThermometer != null;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Clearing first keeps exactly one test at position 1 after every initialization.
            ClearTests();
            AddTest(new TemperatureTestViewModel(this, 1));
        }
    }
}
