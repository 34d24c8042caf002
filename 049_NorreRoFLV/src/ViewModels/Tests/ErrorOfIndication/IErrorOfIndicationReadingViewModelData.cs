/*
 * Inputs an error-of-indication reading exposes for calculation: method, applied weight, nullable
 * indication, delta and accuracy-of-zero error, range flags, current test and weight ranges, error
 * readability, and its typed test data.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests.ErrorOfIndication
{
internal interface IErrorOfIndicationReadingViewModelData : ITestReadingViewModelData<IErrorOfIndicationTestModelData>,
                                                            ITestReadingViewModelData
{
bool IsDeltaRangeRule { get; }
bool IsMultiRange { get; }
bool IsMultiInterval { get; }
FlvTestMethod? Method { get; }
double? Indication { get; }
double WeightApplied { get; }
double? ErrorAoZ { get; }
Range CurrentRange { get; }
Range CurrentWeightRange { get; }
double? Delta { get; }
double ErrorReadability { get; }
}
}
