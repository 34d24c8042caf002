/*
 * Builds the repeatability test runs for a certificate. It asks the repeatability calculations for
 * the default test loads and creates one test view model per load. The subclass for each test is
 * chosen by the tolerance type tied to that load.
 */
using System.Collections.Generic;
using NorreRo.Dkd.Calculations;
using NorreRo.Dkd.ViewModels.Tests;
using NorreRo.Core;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels
{
    public sealed class RepeatabilityViewModel : DkdBaseTestRunViewModel
    {
        private IRepeatabilityCalculations _calculations;

        public RepeatabilityViewModel(IDkdCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new DkdCertificateHeaderViewModel(this, screenName);
            Footer = new DkdGenericFooterViewModel(this);
        }

        /// <summary>
        /// The calculations service is resolved through Proxy.Current on first access and reused
        /// after that.
        /// </summary>
        public IRepeatabilityCalculations Calculations
        {
            get
            {
                if (_calculations == null)
                {
                    _calculations = Proxy.Current.Get<IRepeatabilityCalculations>();
                }

                return _calculations;
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Existing tests are cleared first, so initializing again replaces the list instead of
            // appending duplicates.
            ClearTests();

            IList<TestLoad> testLoads = Calculations.GetDefaultTestLoads(CurrentCertificate);
            // Positions are one-based: the third default load becomes test number 3.
            for (var x = 0; x < testLoads.Count; x++)
            {
                TestLoad testLoad = testLoads[x];
                RepeatabilityTestViewModel test;
                switch (testLoad.AssociatedTolerance)
                {
                    case ToleranceType.Verification:
                        test = new VerificationRepeatabilityTestViewModel(this, x + 1, testLoad);
                        break;
                    case ToleranceType.Manufacturer:
                        test = new ManufacturerRepeatabilityTestViewModel(this, x + 1, testLoad);
                        break;
                    case ToleranceType.Customer:
                        test = new CustomerRepeatabilityTestViewModel(this, x + 1, testLoad);
                        break;
                    // Any tolerance type not listed gets the base repeatability test.
                    default:
                        test = new RepeatabilityTestViewModel(this, x + 1, testLoad);
                        break;
                }

                AddTest(test);
            }
        }
    }
}
