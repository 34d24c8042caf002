/*
 * Carries a device display mode together with an optional high-resolution value, both settable
 * only during initialisation.
 */
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.WeighingDeviceData
{
	public sealed class DisplayModeArgs
	{
		public DeviceDisplayMode Mode { get; init; }
		public Numeric? HighResolutionValue { get; init; }
	}
}
