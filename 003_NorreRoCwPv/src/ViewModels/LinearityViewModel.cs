/*
 * Runs the linearity test screen, which starts with a single linearity test whose loads come from
 * the calculation service's defaults for the current certificate.
 */
using NorreRo.CwPv.Calculations;
using NorreRo.CwPv.Models;
using NorreRo.CwPv.ViewModels.Tests;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CwPv.ViewModels
{
    public sealed class LinearityViewModel : CwPvBaseTestRunViewModel
    {
        private ILinearityCalculations _calculations;

        public LinearityViewModel(ICwPvCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new CwPvCertificateHeaderViewModel(this, screenName);
            Footer = new CwPvGenericFooterViewModel(this);
        }

        public ILinearityCalculations Calculations
        {
            // Resolved from Proxy.Current on first access and cached in _calculations for later
            // calls.
            get { return _calculations ?? (_calculations = Proxy.Current.Get<ILinearityCalculations>()); }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The test list is cleared before the one test is added, so after initialization it
            // holds exactly that test.
            this.ClearTests();
            this.UpdateTranslations(false);

            // Rebuilds translations whenever the Translations collection changes, not only at
            // initialization.
            Translations.CollectionChanged += (sender, e) =>
            {
                UpdateTranslations(false);
            };

            var testLoads = Calculations.GetDefaultTestLoads(CurrentCertificate);

            AddTest(new LinearityTestViewModel(this, 1, testLoads));
        }
    }
}
