/*
 * Mutable default values for one weighing range, including a fixed-point format string.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults
{
    public class RangeDefaultsReadModel
    {
        public int Number { get; set; }
        public decimal Capacity { get; set; }
        public decimal DValue { get; set; }
        /// <summary>
        /// Nullable; DeviceSettingsReadModel.HasEmptyEValue looks for ranges where this is null.
        /// </summary>
        public decimal? EValue { get; set; }
        public int DecimalPlaces { get; set; }

        public string FormatString => $"F{DecimalPlaces}";

        public decimal? HighResolutionValue { get; set; }
    }
}
