/*
 * Extends the generic header with the customer name, device model and device serial number, each
 * read fresh from the current certificate of the owning screen on every get.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.PSCR.Models;

namespace NorreRo.PSCR.ViewModels
{
  public class HeaderVM : GenericHeaderViewModel<IPSCRCertificate>
  {
    public HeaderVM(MiraCalBaseViewModel<IPSCRCertificate> viewModel, string screenName) : base(viewModel, screenName)
    {
    }

    public string CustomerName
    {
      get
      {
        // The as-cast yields null when the owner is not a BaseVM of PSCR certificates, and the
        // property then returns null.
        var vm = ViewModel as BaseVM<IPSCRCertificate>;
        return vm?.CurrentCertificate.Customer.Name;
      }
    }

    public string DeviceModelName
    {
      get
      {
        var vm = ViewModel as BaseVM<IPSCRCertificate>;
        return vm?.CurrentCertificate.Device.Model;
      }
    }

    public string DeviceSerialNo
    {
      get
      {
        var vm = ViewModel as BaseVM<IPSCRCertificate>;
        return vm?.CurrentCertificate.Device.SerialNumber;
      }
    }

  }
}
