/*
 * Configures the certificate header for DKD certificates. Initialization hides the minor title and
 * shows the subtitle only when a tolerance annex is selected. It shows the device's
 * high-resolution value only when one exists. The subtitle text is then chosen from the annex type
 * and rebuilt each time the translations change.
 */
using System.Windows;
using NorreRo.Core.Resources;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Common;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels
{
    public class DkdCertificateHeaderViewModel : CertificateHeaderViewModel<IDkdCertificate>
    {
        public DkdCertificateHeaderViewModel(MiraCalBaseViewModel<IDkdCertificate> viewModel, string screenName)
            : base(viewModel, screenName)
        {
            // The view model is also stored here, in this class's own ViewModel property.
            ViewModel = viewModel;
        }

        private Visibility _highResolutionVisibility;

        public Visibility HighResolutionVisibility
        {
            get { return _highResolutionVisibility; }
            set
            {
                _highResolutionVisibility = value; RaisePropertyChanged(() => HighResolutionVisibility);
            }
        }

        private double? _highResolutionValue;

        public double? HighResolutionValue
        {
            get { return _highResolutionValue; }
            set
            {
                _highResolutionValue = value; RaisePropertyChanged(() => HighResolutionValue);
            }
        }
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            MinorTitleVisibility = Visibility.Collapsed;
            // An annex type of None collapses the subtitle. Any other type leaves it visible.
            SubTitleVisibility = TypedViewModel.CurrentCertificate.SelectedToleranceAnnex == ToleranceType.None ? Visibility.Collapsed : Visibility.Visible;
            // A null high-resolution value on the device hides the field, and the value is copied
            // as it stands, null included.
            HighResolutionVisibility = TypedViewModel.CurrentCertificate.Device.HighResolutionValue == null ? Visibility.Collapsed : Visibility.Visible;
            HighResolutionValue = TypedViewModel.CurrentCertificate.Device.HighResolutionValue;
            UpdateTranslations();
            Translations.CollectionChanged += (sender, args) => UpdateTranslations();
        }

         /// <summary>
         /// The base translations are updated first, so the subtitle chosen below takes effect
         /// after them.
         /// </summary>
         public override void UpdateTranslations()
         {
             base.UpdateTranslations();
             // Only the Verification, Customer, Process and Manufacturer annex types set a
             // subtitle. Any other type keeps the subtitle the base update produced.
             if (TypedViewModel.CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Verification)
                 SubTitle = TypedViewModel.Translations["HeaderVerification"];
             else if (TypedViewModel.CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Customer)
                 SubTitle = TypedViewModel.Translations["HeaderCustomer"];
             else if (TypedViewModel.CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Process)
                 SubTitle = TypedViewModel.Translations["HeaderProcess"];
             else if (TypedViewModel.CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Manufacturer)
                 SubTitle = TypedViewModel.Translations["HeaderManufacturer"];
         }
    }
}
