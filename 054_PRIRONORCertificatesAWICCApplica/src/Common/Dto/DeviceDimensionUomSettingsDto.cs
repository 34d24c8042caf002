/*
 * Holds a dimension unit's name, display name, step value and decimal places, and builds a .NET
 * numeric format from the places, e.g. 3 gives "F3".
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto
{
    public class DeviceDimensionUomSettingsDto
    {
        public decimal IncrementDecrementValue { get; set; }
        public int DecimalPlaces { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }

        public string FormatString => $"F{DecimalPlaces}";
    }
}
