/*
 * Header for XrPv certificate screens. When initialized, it copies the device's serial number,
 * manufacturer and model, the customer's location number and the certificate ID from the current
 * certificate.
 */
#region

using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using NorreRo.Core.ViewModels;

#endregion

namespace NorreRo.XrPv.ViewModels
{
    public class XrPvCertificateHeaderViewModel : GenericHeaderViewModel<IXrPvCertificate>
    {

        public XrPvCertificateHeaderViewModel(MiraCalBaseViewModel<IXrPvCertificate> viewModel,
                                              string screenName)
            : base(viewModel, screenName)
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
            // The base initialization runs first, and these fields are set after it.
            base.InitializeViewModel();
            //if we don't find an XrPv certificate, return 
            var xrPvViewModel = ViewModel as MiraCalBaseViewModel<IXrPvCertificate>;
            // Without a current certificate the five fields keep their values, which are null on a
            // fresh header. Otherwise CustomerId is filled from the customer's location number.
            if (xrPvViewModel == null || xrPvViewModel.CurrentCertificate == null)
                return;
            SerialNumber = xrPvViewModel.CurrentCertificate.Device.SerialNumber;
            CustomerId = xrPvViewModel.CurrentCertificate.Customer.LocationNumber;
            ManufacturerName = xrPvViewModel.CurrentCertificate.Device.Manufacturer;
            ModelName = xrPvViewModel.CurrentCertificate.Device.Model;
            CertificateId = xrPvViewModel.CurrentCertificate.CertificateId;
        }

    }
}
