/*
 * Holds the dynamic and static calibration choices as Lockable flags; setters are internal, so
 * outside code sets them only through the constructor.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform
{
    public sealed class CalibrationServicesDto
    {
        public Lockable<bool> DynamicCalibration { get; internal set; }
        public Lockable<bool> StaticCalibration { get; internal set; }

        public CalibrationServicesDto(bool dynamicCalibration, bool staticCalibration)
        {
            DynamicCalibration = new Lockable<bool>(dynamicCalibration);
            StaticCalibration = new Lockable<bool>(staticCalibration);
        }

        /// <summary>
        /// Public, unlike the matching constructors of its siblings, and leaves both flags null.
        /// </summary>
        public CalibrationServicesDto() { }
    }
}
