/*
 * Adds a command to the generic footer for failing the current certificate. It is enabled by a
 * check on the active screen view model and its low-range verification. Once the user confirms, it
 * flags the certificate, fails the screen and advances navigation.
 */
using ISFS.WPF.Core;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.CLV.Models;
using PRIRONOR.Certificates.Common.Utils;
using Extensions = PRIRONOR.Certificates.Common.Utils.Extensions;

namespace NorreRo.CLV.ViewModels
{
    public class FooterViewModel : GenericFooterViewModel
    {
        #region Fields        
        private DelegateCommand _resultsCommand;         
        #endregion

        #region Constructors

        public FooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {

        }
        #endregion

        #region Properties
      
        public DelegateCommand ResultsCommand
        {
            // Created once on first access and then reused, with CanFailCertEnabled as its
            // can-execute check.
            get { return _resultsCommand ?? (_resultsCommand = new DelegateCommand(FailCert, CanFailCertEnabled)); }
        }
        #endregion

        #region Commands Methods 
      
        public bool CanFailCertEnabled()
        {
            if (ViewModel is DeviceInformationViewModel vm)
            {
                if (ViewModel is ResultsViewModel)
                {
                    return false;
                }
                // On a device information screen the command stays disabled until the low-range
                // verification has a value above zero: 0 disables it, 0.5 enables it.
                if (!vm.CurrentCertificate.Device.GetRange(RangeOption.Low).Verification.HasValue())
                {
                    return false;
                }
                return vm.CurrentCertificate.Device.GetRange(RangeOption.Low).Verification.ActualValue > 0;
            }
            // Any other screen enables it unless it is the results screen.
            return !(ViewModel is ResultsViewModel);
        }

        private void FailCert()
        {
            bool result = false;

            if (ViewModel is MiraCalBaseViewModel<ICLVCertificate> vm)
            {
                ScreenEventManager.RaiseVerifyChange(Translations["CancelCertificate"], () => result = true, null,
                    false);

                // This stays false unless the confirmation callback has set it by this point.
                if (result)
                {
                    // The certificate is flagged before navigation moves on.
                    vm.CurrentCertificate.FailToResultsScreen = true;
                    (vm as IFailingCert).FailScreen();
                    CertificateNavigation.Current.MoveNext();
                }
            }
        }
        #endregion

    }
}
