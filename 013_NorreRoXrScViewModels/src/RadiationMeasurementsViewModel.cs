/*
 * Builds the final radiation measurements screen for a certificate. The constructor attaches
 * header and footer view models. Initialization adds one radiation measurements test that reports
 * its validity changes back to this view model.
 */
using PRIRONOR.Certificates.XrSc.Models;
using NorreRo.Core.ViewModels;
using NorreRo.XrSc.ViewModels.Tests;

namespace NorreRo.XrSc.ViewModels
{
    public class RadiationMeasurementsViewModel : BaseTestRunViewModel<IXrScCertificate>
    {
        public RadiationMeasurementsViewModel(IXrScCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new XrScCertificateHeaderViewModel(this, screenName);
            Footer = new XrScGenericFooterViewModel(this);
        }

        #region Public Properties

        /// <summary>
        /// Fixed at true for every instance.
        /// </summary>
        public override bool IsFinalViewModel
        {
            get { return true; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The base initialization runs before the test is created, and this view model registers
        /// as the validity listener before AddTest is called. The index 0 is passed as given.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            var radiationMeasurementsTestViewModel = new RadiationMeasurementsTestViewModel(this, 0);
            radiationMeasurementsTestViewModel.AddIsValidListener(this);
            AddTest(radiationMeasurementsTestViewModel);
        }

        /// <summary>
        /// Returns true unconditionally, so acceptance never depends on any state of this view
        /// model.
        /// </summary>
        public override bool GetUserAcceptance()
        {
            return true;
        }

        #endregion
    }
}
