using System.Linq.Expressions;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.FLV.Specification;

namespace NorreRo.FLV.ViewModels {

    /// <summary>
    /// Header showing customer, translated inspection type and translated instrument type.
    /// </summary>
    public class FLVCertificateHeaderViewModel : CertificateHeaderViewModel<IFLVCertificate> {

        public FLVCertificateHeaderViewModel(MiraCalBaseViewModel<IFLVCertificate> viewModel, string screenName) : base(viewModel, screenName) { }


        public string CustomerName {
            get { return _customerName; }
            set {
                _customerName = value;
                RaisePropertyChanged(() => CustomerName);
            }
        }

        public string InspectionType {
            get { return _inspectionType; }
            set {
                _inspectionType = value;
                RaisePropertyChanged(() => InspectionType);
            }
        }

        public string InstrumentType {
            get { return _instrumentType; }
            set {
                _instrumentType = value;
                RaisePropertyChanged(() => InstrumentType);
            }
        }

        public override void InitializeViewModel() {
            base.InitializeViewModel();
            UpdateTranslationsLocal();
            // The customer name is read once at start and does not follow language changes.
            CustomerName = TypedViewModel.CurrentCertificate.Customer.Name;
        }

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations) {
            base.TranslationsChanged(translations);
            // Translations can be null when the change is raised, and the lookup below needs them.
            if(Translations != null) {
                UpdateTranslationsLocal();
            }
        }

        private void UpdateTranslationsLocal() {
            // With no certificate, inspection data or inspection type the text is null; otherwise
            // the enum name is the translation key.
            InspectionType = TypedViewModel.CurrentCertificate?.InspectionData?.InspectionType is TypeOfInspection tp ? Translations[tp.ToString()] : null;
            // Unlike the line above, this assumes the certificate, device and translation key are
            // all present.
            InstrumentType = Translations[TypedViewModel.CurrentCertificate.Device.InstrumentType.ToString()];
        }

        private string _customerName;
        private string _inspectionType;
        private string _instrumentType;
    }

}
