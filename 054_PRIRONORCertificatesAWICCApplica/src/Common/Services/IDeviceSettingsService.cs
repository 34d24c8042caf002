/*
 * Reads device settings asynchronously: the full settings, the finest range, the maximum capacity,
 * and whether a sum scale is present or the device is a catch weigher. It also finds a conveyor's
 * range for a weight, which may be null.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Services
{
	public interface IDeviceSettingsService
	{
		Task<DeviceSettingsDto> GetDeviceSettings(CancellationToken cancellation);
		Task<DeviceRangeSettingsDto> GetDeviceFinestRange(CancellationToken token);
		Task<decimal> GetMaxDeviceCapacity(CancellationToken token);
		Task<bool> HasSumScale(CancellationToken token);
		Task<bool> IsCatchWeigher(CancellationToken token);
		Task<DeviceRangeSettingsDto> GetConveyorRangeForWeight(int conveyorNumber, decimal? weight, CancellationToken token, bool getNearestRange = false);
	}
}
