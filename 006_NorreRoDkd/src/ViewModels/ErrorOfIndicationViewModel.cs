/*
 * Drives the error-of-indication test run screen. The constructor attaches a certificate header
 * and a generic footer. InitializeViewModel clears existing tests, sets the header's minor title,
 * and re-applies that title whenever translations change. It then takes default test loads from
 * the calculations service and adds one test whose type follows the certificate's selected
 * tolerance annex.
 */
using System.Windows;
using NorreRo.Core;

using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Calculations;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels.Tests;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// ViewModel for Error of indication test run
    /// </summary>
    public sealed class ErrorOfIndicationViewModel : DkdBaseTestRunViewModel
    {
        private IErrorOfIndicationCalculations _calculations;

        public ErrorOfIndicationViewModel(IDkdCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new DkdCertificateHeaderViewModel(this, screenName);
            Footer = new DkdGenericFooterViewModel(this);
        }

        public IErrorOfIndicationCalculations Calculations
        {
            get
            {
                // Resolved through Proxy.Current on first access and cached, so later reads reuse
                // the same instance unless the lookup returned null.
                return _calculations ?? (_calculations = Proxy.Current.Get<IErrorOfIndicationCalculations>());
            }
        }

        /// <summary>
        /// The base setup runs first, so Translations and CurrentCertificate are in place before
        /// they are read below.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // clear tests first
            ClearTests();

            // update translations depending on the Header type
            UpdateTranslations();

            // subscribe to translations changes to update stuff
            Translations.CollectionChanged += (sender, e) => UpdateTranslations();

            // The loads are computed once and handed to whichever test is created; each branch
            // adds exactly one test numbered 1. Verification and Manufacturer get their own test
            // types, and every other annex gets the general one.
            var testLoads = Calculations.GetDefaultTestLoads(CurrentCertificate);

            // add the test 
            if (CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Verification)
            {
                AddTest(new VerificationErrorOfIndicationTestViewModel(this, 1, testLoads));
            }
            else if(CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Manufacturer)
            {
                AddTest(new ManufacturerErrorOfIndicationTestViewModel(this, 1, testLoads));
            }
            else
            {
                AddTest(new ErrorOfIndicationTestViewModel(this, 1, testLoads));
            }
        }

        public void UpdateTranslations()
        {
            // set the visibility according the instrument settings
            var header = Header as DkdCertificateHeaderViewModel;
            // The cast yields null for any other header type, and such a header is left untouched.
            if (header != null)
            {
                // For annexes other than Manufacturer, the header's minor title and its visibility
                // are not changed here.
                if (CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Manufacturer)        
                {
                    header.MinorTitleVisibility = Visibility.Visible;
                    if (CurrentCertificate.Device.LinearitySettings.Absolute)
                    {
                        header.MinorTitle = Translations["HeaderAbsolute"];
                    }
                    else
                    {
                        header.MinorTitle = Translations["HeaderDifferential"];
                    }
                }
            }
        }
    }
}
