/*
 * An immutable set of test options for a weighing device: whether to skip as-found testing, the
 * ASensAdjPrioToAsFound flag, the adjustment weight type, and a required note that the constructor
 * caps at 30 characters.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData;

public class WeighingDeviceTestConditionsModel
{
    public WeighingDeviceTestConditionsModel(bool skipAsFoundTesting, bool aSensAdjPrioToAsFound, AdjustmentWeightType weightType, string note)
    {
        SkipAsFoundTesting = skipAsFoundTesting;
        ASensAdjPrioToAsFound = aSensAdjPrioToAsFound;
        WeightType = weightType;
        Note = note.RequireArgument()
            .NotLongerThan(30);
    }


    public bool SkipAsFoundTesting { get; }
    public bool ASensAdjPrioToAsFound { get; }
    public AdjustmentWeightType WeightType { get; }
    public string Note { get; }
}
