/*
 * Sets up the corner load test screen. The constructor attaches a certificate header and a generic
 * footer. Initialization replaces any existing tests with one corner load test, whose load comes
 * from the corner load calculations for the current certificate.
 */
using NorreRo.Core;
using NorreRo.CwPv.Calculations;

using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;
using NorreRo.CwPv.ViewModels.Tests;

namespace NorreRo.CwPv.ViewModels
{
    public class CornerLoadViewModel : CwPvBaseTestRunViewModel
    {
        private ICornerLoadCalculations _calculations;

        /// <summary>
        /// Constructor for the test run request
        /// </summary>
        /// <remarks>Includes all valid test run related properties</remarks> 
        public CornerLoadViewModel(ICwPvCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
           
            Header = new CwPvCertificateHeaderViewModel(this, screenName);
            Footer = new CwPvGenericFooterViewModel(this);
        }

        /// <summary>
        /// Resolved from the proxy on first access and then cached, so later reads reuse the same
        /// instance.
        /// </summary>
        public ICornerLoadCalculations Calculations { get { return _calculations ?? (_calculations = Proxy.Current.Get<ICornerLoadCalculations>()); } }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Clearing first stops repeated initialization from stacking tests, so exactly one
            // test is added below, at position 1.
            ClearTests();
            UpdateTranslations(false);
            Translations.CollectionChanged += (sender, e) => UpdateTranslations(false);
            var testLoad = Calculations.GetDefaultTestLoad(CurrentCertificate);
            AddTest(new CornerLoadTestViewModel(this, 1, testLoad));
        }
    }
}
