/*
 * Header for XrSc certificate screens. On initialization it copies the serial number, customer
 * location number, manufacturer, model and certificate id from the owning view model's current
 * certificate into plain properties for display.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.XrSc.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.XrSc.ViewModels
{
    public class XrScCertificateHeaderViewModel : GenericHeaderViewModel<IXrScCertificate>
    {
        public XrScCertificateHeaderViewModel(MiraCalBaseViewModel<IXrScCertificate> viewModel, string screenName) : base(viewModel, screenName)
        {
            ViewModel = viewModel;
        }

        public string SerialNumber { get; set; }
        public string CustomerId { get; set; }
        public string ManufacturerName { get; set; }
        public string ModelName { get; set; }
        public string CertificateId { get; set; }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            var viewModel = ViewModel as MiraCalBaseViewModel<IXrScCertificate>;
            // If the owner is not of this type or has no certificate, all five properties stay
            // null.
            if (viewModel != null && viewModel.CurrentCertificate != null)
            {
                SerialNumber = viewModel.CurrentCertificate.Device.SerialNumber;
                // CustomerId is filled from the customer's LocationNumber.
                CustomerId = viewModel.CurrentCertificate.Customer.LocationNumber;
                ManufacturerName = viewModel.CurrentCertificate.Device.Manufacturer;
                ModelName = viewModel.CurrentCertificate.Device.Model;
                CertificateId = viewModel.CurrentCertificate.CertificateId;
            }
        }
    }
}
