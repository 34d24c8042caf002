using System;
using System.Linq;
using NorreRo.Core.ViewModels;
using NorreRo.FLV.ViewModels.Tests;
using NorreRo.FLV.ViewModels.Tests.EccentricityNonTruck;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    /// <summary>
    /// Eccentricity screen: a truck scale gets its static test (one with a zero check per rail
    /// direction when its scale type has rails), any other scale one platform test per range of a
    /// multi-range device, else a single test.
    /// </summary>
    public class EccentricityViewModel : FLVBaseTestRunViewModel
    {
        public EccentricityViewModel(IFLVCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            OnCurrentTestChanged += TestChanged;
        }

        public override FLVScreen ScreenType => FLVScreen.Eccentricity;

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Tests carried over from an imported certificate are kept; otherwise the run starts empty,
            // unless the screen is restored (a resumed certificate's) with the run it stored.
            if (!CurrentCertificate.ImportedFromOtherCert || CurrentCertificate.Eccentricity == null)
            {
                ClearTests();
                if (!IsCompleted || CurrentCertificate.Eccentricity == null)
                {
                    CurrentCertificate.Eccentricity = new EccentricityRun();
                }
            }
            if (CurrentCertificate.IsTruck)
            {
                AddTest(new EccentricityTruckTestViewModel(this, 1, TruckTestType.StaticTest));
                return;
            }
            var tests = CurrentCertificate.Device.InstrumentType == RangeType.MultiRange ? CurrentCertificate.Device.Ranges.Count : 1;
            for (var position = 1; position <= tests; position++)
            {
                AddTest(new EccentricityNonTruckTestViewModel(this, position));
            }
        }

        /// <summary>A multi-range device's tests show their range in the header.</summary>
        private void TestChanged(BaseTestViewModel<IFLVCertificate> currentTest)
        {
            if (Header is FLVCertificateHeaderViewModel header && currentTest != null)
            {
                header.IsMinorTitleVisible = HasMultipleTests;
                header.MinorTitle = HasMultipleTests ? $"{Translations["Range"]} {currentTest.Position}" : string.Empty;
            }
        }

        public override bool CanDecide => CurrentTest is EccentricityTestBaseViewModel test && test.IsFailed;

        public override void FailScreen()
        {
            (CurrentTest as IFailingCert)?.FailScreen();
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (!isDisposing) return;
            OnCurrentTestChanged -= TestChanged;
            (Header as IDisposable)?.Dispose();
            foreach (var test in Tests) test.Dispose();
        }
    }
}
