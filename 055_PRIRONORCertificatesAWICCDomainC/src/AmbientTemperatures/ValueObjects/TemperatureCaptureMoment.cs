using PRIRONOR.Certificates.AWICC.Domain.Context.Common;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects
{
    /// <summary>
    /// Represents the various moments in time when an ambient temperature is captured while performing a calibration.
    /// </summary>
    public sealed class TemperatureCaptureMoment : EnumTypeValueObject<TemperatureCaptureMoment>
    {
        /// <summary>
        /// Captured while the calibration is still running.
        /// </summary>
        public static readonly TemperatureCaptureMoment InProgress = new("InProgress");
        /// <summary>
        /// Captured once the calibration is finished; the private constructor keeps these two as
        /// the only moments.
        /// </summary>
        public static readonly TemperatureCaptureMoment Completion = new("Completion");

        private TemperatureCaptureMoment(string name)
            : base(name)
        {
        }
    }
}
