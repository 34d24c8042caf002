using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.PPM.Models.Contracts;

namespace NorreRo.PPM.ViewModels
{
	/// <summary>
	/// Generic Header View Model.
	/// </summary>
	public class HeaderVM : GenericHeaderViewModel<IPPMCertificate>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="viewModel">The calling view model.</param>
		/// <param name="screenName">The screen name.</param>
		public HeaderVM(MiraCalBaseViewModel<IPPMCertificate> viewModel, string screenName)
			: base(viewModel, screenName)
		{
		}

		/// <summary>
		/// Get customer name.
		/// </summary>
		public string CustomerName => (this.ViewModel as BaseVM<IPPMCertificate>)?.CurrentCertificate.Customer?.Name;

		/// <summary>
		/// Get device model.
		/// </summary>
		public string DeviceModelName => (this.ViewModel as BaseVM<IPPMCertificate>)?.CurrentCertificate.Device?.Model;

		/// <summary>
		/// Get device serial number.
		/// </summary>
		public string DeviceSerialNo => (this.ViewModel as BaseVM<IPPMCertificate>)?.CurrentCertificate.Device?.SerialNumber;

		/// <summary>
		/// Get maintenance type.
		/// </summary>
		public string MaintenanceType => (this.ViewModel as BaseVM<IPPMCertificate>)?.CurrentCertificate.Customer.MaintenanceType?.ToString();
	}
}
