/*
 * Certificate header that adds customer name, device model and serial number, read from the owning
 * screen's current certificate.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.GALRITIA.Contracts;

namespace NorreRo.GALRITIA.ViewModels
{
    public class HeaderVM : GenericHeaderViewModel<IPHIRCertificate>
    {
        public HeaderVM(MiraCalBaseViewModel<IPHIRCertificate> viewModel, string screenName) : base(viewModel, screenName)
        {
        }

        /// <summary>
        /// Each of these properties yields null when the owning view model is not a BaseVM, or when
        /// the certificate has no customer or device.
        /// </summary>
        public string CustomerName => (ViewModel as BaseVM<IPHIRCertificate>)?.CurrentCertificate.Customer?.Name;

        public string DeviceModelName => (ViewModel as BaseVM<IPHIRCertificate>)?.CurrentCertificate.Device?.Model;

        public string DeviceSerialNo => (ViewModel as BaseVM<IPHIRCertificate>)?.CurrentCertificate.Device?.SerialNumber;
    }
}
