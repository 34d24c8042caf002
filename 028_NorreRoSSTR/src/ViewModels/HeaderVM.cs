/*
 * Header for SSTR screens that adds the customer name, the device model and the device serial
 * number, all read from the current certificate of the view model it was built with.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Specification;
using System.Linq.Expressions;

namespace NorreRo.SSTR.ViewModels
{
    public class HeaderVM : GenericHeaderViewModel<ISSTRCertificate>
    {
        public HeaderVM(MiraCalBaseViewModel<ISSTRCertificate> viewModel, string screenName)
            : base(viewModel, screenName) { }

        /// <summary>
        /// If the view model is not an SSTRBaseVM, the cast gives null, and so does each of these
        /// three properties.
        /// </summary>
        public string CustomerName => (ViewModel as SSTRBaseVM)?.CurrentCertificate.Customer.Name;
        public string DeviceModelName => (ViewModel as SSTRBaseVM)?.CurrentCertificate.Device.Model;
        public string DeviceSerialNo => (ViewModel as SSTRBaseVM)?.CurrentCertificate.Device.SerialNumber;
    }
}
