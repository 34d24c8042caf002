/*
 * Application event, marked by IApplicationEvent, recording a device location as four plain
 * strings (building, floor, room and notes), without the Lockable wrapping that
 * DeviceLocationResponse uses.
 */
#region Using Directives

using PRIRONOR.Certificates.DDD.Core.Application.Base;

#endregion

namespace PRIRONOR.Certificates.Shared.Application.DeviceLocation.Events
{
	#region Using Directives

	#endregion

    public record DeviceLocationSetEvent : IApplicationEvent
    {
        #region Properties

        public string Building { get; init; }

        public string Floor { get; init; }

        public string Room { get; init; }

        public string Notes { get; init; }

        #endregion
    }
}
