/*
 * Builds the certificate header for CwPv screens. It exposes the device manufacturer and, when the
 * certificate names both a specification source and a tolerance division, a visible subtitle made
 * from two translated strings.
 */
using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;

namespace NorreRo.CwPv.ViewModels
{

    public class CwPvCertificateHeaderViewModel : CertificateHeaderViewModel<ICwPvCertificate>
    {
        /// <summary>
        /// Constructor for the Certificate Header
        /// </summary>
        /// <param name="viewModel"></param>
        public CwPvCertificateHeaderViewModel(MiraCalBaseViewModel<ICwPvCertificate> viewModel, string screenName)
            : base(viewModel, screenName)
        {
            ViewModel = viewModel;
        }
        /// <summary>
        /// Gets or sets the device's Manufacturer name
        /// </summary>
        public string ManufacturerName
        {
            get { return _manufacturerName; }
            set
            {
                _manufacturerName = value;
                RaisePropertyChanged(() => ManufacturerName);
            }
        }

        #region Methods

        /// <summary>
        /// Sets display properties for the certificate header
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Requires the certificate and its Device to be set before initialization, since
            // nothing on this line checks them.
            ManufacturerName = TypedViewModel.CurrentCertificate.Device.Manufacturer;

            var vm = ViewModel as MiraCalBaseViewModel<ICwPvCertificate>;
            if (vm != null && vm.CurrentCertificate != null)
            {
                if (vm.CurrentCertificate.SpecificationSource != null)
                {
                    // The subtitle is only set when the certificate, specification source and
                    // tolerance division are all non-null; otherwise visibility and text stay as
                    // the base left them. The lookup keys are the source name and the source name
                    // with the division appended, so source X and division Y look up X and XY.
                    if (vm.CurrentCertificate.ToleranceDivision != null)
                    {
                        SubTitleVisibility = System.Windows.Visibility.Visible;
                        SubTitle = string.Format("{0} {1}", Translations[vm.CurrentCertificate.SpecificationSource.ToString()], Translations[vm.CurrentCertificate.SpecificationSource.ToString() + vm.CurrentCertificate.ToleranceDivision.ToString()]);
                    }
                }
            }
        }

        #endregion

        #region Properties

        private string _manufacturerName;

        #endregion
    }
}
