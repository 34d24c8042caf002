/*
 * Mutable dimension unit settings with a derived .NET numeric format string.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults
{
    public class DimensionUomDefaultsReadModel
    {
        public decimal IncrementDecrementValue { get; set; }
        
        public int DecimalPlaces { get; set; }

        /// <summary>
        /// Standard fixed-point format, so DecimalPlaces 2 gives "F2" and 1.5 prints as 1.50.
        /// </summary>
        public string FormatString => $"F{DecimalPlaces}";
        
        public string Name { get; set; }
        
        public string DisplayName { get; set; }
    }
}
