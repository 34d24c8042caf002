using System.Windows;
using NorreRo.Barcode.Model;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Barcode.ViewModel
{
    /// <summary>
    /// Header of the barcode screens: the device, the certificate and, on the screens that name
    /// one, the option being performed; the certificate type is shown where a screen asks for it.
    /// </summary>
    public class BarcodeCertificateHeaderViewModel : GenericHeaderViewModel<BarcodeCertificate>
    {
        private readonly Options? forOption;
        private string option;

        public BarcodeCertificateHeaderViewModel(MiraCalBaseViewModel<BarcodeCertificate> viewModel, string screenName,
                                                 bool showCertificateType = false, Options? forOption = null)
            : base(viewModel, screenName)
        {
            this.forOption = forOption;
            ShowCertificateType = showCertificateType;
            Model = viewModel.CurrentCertificate.Device.Model;
            SerialNumber = viewModel.CurrentCertificate.Device.SerialNumber;
            CertificateId = viewModel.CurrentCertificate.CertificateId;
            CertificateType = viewModel.CurrentCertificate.Name;
        }

        public string CertificateId { get; }

        public string CertificateType { get; }

        public string Model { get; }

        public string SerialNumber { get; }

        public bool ShowCertificateType { get; }

        public Visibility CertificateTypeVisibility => ShowCertificateType ? Visibility.Visible : Visibility.Collapsed;

        public Visibility OptionVisibility => forOption.HasValue ? Visibility.Visible : Visibility.Collapsed;

        public string Option
        {
            get => option;
            set
            {
                option = value;
                RaisePropertyChanged(nameof(Option));
            }
        }

        protected override void TranslationsUpdated(object sender, System.EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            if (forOption.HasValue)
                Option = Translations[forOption.Value.ToString()];
        }
    }
}
