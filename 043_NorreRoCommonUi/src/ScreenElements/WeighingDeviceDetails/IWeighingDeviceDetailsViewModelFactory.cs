using System;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails.ViewModel;

namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails
{
	/// <summary>
	///  An interface to be implemented by the factory methods for view models in the weighing device details screen element.
	/// </summary>
	public interface IWeighingDeviceDetailsViewModelFactory
	{
		/// <summary>
		///  A factory method to create a model for a device capacity
		/// </summary>
		/// <param name="range"> The underlying data that needs to be bound to the model.</param>
		/// <param name="rangeNo"> The number of the range.</param>
		/// <returns> A newly created view model instance.</returns>
		WeighingDeviceCapacityViewModel CreateDeviceCapacity(WeighingRangeDto range, Int32 rangeNo);
	}
}
