/*
 * Query result for a device location, with building, floor, room and notes each wrapped in
 * Lockable<string>, plus a UseNotes flag.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.DeviceLocation.Queries
{
    #region Using Directives

    #endregion

    public record DeviceLocationResponse
    {
        #region Properties

        public Lockable<string> Building { get; init; }

        public Lockable<string> Floor { get; init; }

        public Lockable<string> Room { get; init; }

        public Lockable<string> Notes { get; init; }

        /// <summary>
        /// A plain bool, unlike the other fields; it is false when the initializer leaves it unset.
        /// </summary>
        public bool UseNotes { get; init; }

        #endregion
    }
}
