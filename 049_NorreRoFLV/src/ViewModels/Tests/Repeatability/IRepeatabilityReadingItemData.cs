/*
 * Reading of the repeatability test: its nullable indication and delta plus its test data.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests.Repeatability
{
public interface IRepeatabilityReadingItemData
{
IRepeatabilityTestViewModelData TestViewModel { get; }
double? Indication { get; }
double? Delta { get; }
}
}
