using System.Collections.Generic;
using NorreRo.Core;
using NorreRo.Dkd.Calculations;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels.Tests;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// Eccentricity test run: one test per default eccentricity load, of the kind its load's
    /// tolerance asks for (as the repeatability run does).
    /// </summary>
    public sealed class EccentricityViewModel : DkdBaseTestRunViewModel
    {
        private IEccentricityCalculations _calculations;

        public EccentricityViewModel(IDkdCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new DkdCertificateHeaderViewModel(this, screenName);
            Footer = new DkdGenericFooterViewModel(this);
        }

        public IEccentricityCalculations Calculations => _calculations ?? (_calculations = Proxy.Current.Get<IEccentricityCalculations>());

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            ClearTests();

            IList<TestLoad> testLoads = Calculations.GetDefaultTestLoads(CurrentCertificate);
            for (var x = 0; x < testLoads.Count; x++)
            {
                var testLoad = testLoads[x];
                switch (testLoad.AssociatedTolerance)
                {
                    case ToleranceType.Verification:
                        AddTest(new VerificationEccentricityTestViewModel(this, x + 1, testLoad));
                        break;
                    case ToleranceType.Manufacturer:
                        AddTest(new ManufacturerEccentricityTestViewModel(this, x + 1, testLoad));
                        break;
                    default:
                        AddTest(new EccentricityTestViewModel(this, x + 1, testLoad));
                        break;
                }
            }
        }
    }
}
