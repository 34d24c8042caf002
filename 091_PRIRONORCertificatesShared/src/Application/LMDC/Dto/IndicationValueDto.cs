using System.Linq;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Dto
{
    /// <summary>
    /// Used to get data from Weight Indicator through LMDC IoT Gateway.
    /// </summary>
    /// <param name="Indication">Weighing value from weight indicator in grams.</param>
    /// <param name="IsReadingStable">defined if reading is stable or not.</param>
    public sealed record IndicationValueDto(decimal? Indication, bool IsReadingStable);
}
