/*
 * Flattens a sensitivity adjustment into settable fields: the stage as text, whether an adjustment
 * was made, the External flag and the weight note.
 */
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;

public sealed class SensitivityAdjustmentReadModel
{
    public string Stage { get; set; }
    public bool AdjustmentMade { get; set; }
    public bool External { get; set; }
    public string WeightNote { get; set; }
}
