using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels
{
    /// <summary> The header of the device, equipment and final screens: the screen's title. </summary>
    public class TitratorGenericHeaderViewModel : GenericHeaderViewModel<ITitratorCertificate>
    {
        public TitratorGenericHeaderViewModel(MiraCalBaseViewModel<ITitratorCertificate> viewModel, string screenName)
            : base(viewModel, screenName)
        {
        }
    }

    /// <summary>
    /// The header of a test screen: the titrator (model, serial number, certificate), the pass
    /// and the board or dosing unit the screen tests.
    /// </summary>
    public class TitratorCertificateHeaderViewModel : GenericHeaderViewModel<ITitratorCertificate>
    {
        private string _boardName;
        private BaseBoardDetails _boardDetails;
        private bool _isTestOptionAvailable = true;

        public TitratorCertificateHeaderViewModel(MiraCalBaseViewModel<ITitratorCertificate> viewModel, string screenName, Options option)
            : base(viewModel, screenName)
        {
            ViewModel = viewModel;
            Option = option;
        }

        public Options Option { get; }
        public string SerialNumber { get; private set; }
        public string ModelName { get; private set; }
        public string CertificateId { get; private set; }

        public string BoardName
        {
            get { return _boardName; }
            private set
            {
                _boardName = value;
                RaisePropertyChanged(() => BoardName);
            }
        }

        public BaseBoardDetails BoardDetails
        {
            get { return _boardDetails; }
            private set
            {
                _boardDetails = value;
                RaisePropertyChanged(() => BoardDetails);
            }
        }

        /// <summary> Whether the header shows the pass (as found / as left) of the screen. </summary>
        public bool IsTestOptionAvailable
        {
            get { return _isTestOptionAvailable; }
            set
            {
                _isTestOptionAvailable = value;
                RaisePropertyChanged(() => IsTestOptionAvailable);
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            var certificate = (ViewModel as MiraCalBaseViewModel<ITitratorCertificate>)?.CurrentCertificate;
            if (certificate?.Device == null) return;
            SerialNumber = certificate.Device.SerialNumber;
            ModelName = certificate.Device.Model;
            CertificateId = certificate.CertificateId;
        }

        /// <summary> Shows the board (or dosing unit) the screen tests. </summary>
        public void RefreshBoardDetails(string boardName, BaseBoardDetails boardDetails)
        {
            BoardName = boardName;
            BoardDetails = boardDetails;
        }
    }

    public class TitratorGenericFooterViewModel : GenericFooterViewModel
    {
        public TitratorGenericFooterViewModel(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }

    public class TitratorFinalFooterViewModel : FinalFooterViewModel
    {
        public TitratorFinalFooterViewModel(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
