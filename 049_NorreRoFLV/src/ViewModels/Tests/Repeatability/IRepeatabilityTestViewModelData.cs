/*
 * Repeatability test inputs and outcome: method, optional applied weight, range verification
 * display value, MPE, and nullable result.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests.Repeatability
{
public interface IRepeatabilityTestViewModelData
{
EnumListItem<FlvTestMethod> Method { get; }
double? WeightApplied { get; }
NumberDisplay RangeVerification { get; }
IndicationResult? Result { get; }
double MPE { get; }
}
}
