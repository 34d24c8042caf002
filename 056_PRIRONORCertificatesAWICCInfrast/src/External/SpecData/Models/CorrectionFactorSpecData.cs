/*
 * Correction-factor data for one lane and conveyor. It holds a global flag, global as-found and
 * as-left factors, and a list of per-indication values.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class CorrectionFactorSpecData
{
    public int LaneNumber { get; set; }

    public int ConveyorNumber { get; set; }

    public bool IsGlobal { get; set; }

    public decimal? GlobalCorrectionFactorAsFound { get; set; }

    public decimal? GlobalCorrectionFactorAsLeft { get; set; }

    /// <summary>
    /// Starts as an empty collection, so items can be added without a null check, but the public
    /// setter can still replace it with null.
    /// </summary>
    public Collection<CorrectionFactorIndicationSpecData> CorrectionFactorIndications { get; set; }
        = new Collection<CorrectionFactorIndicationSpecData>();
}
