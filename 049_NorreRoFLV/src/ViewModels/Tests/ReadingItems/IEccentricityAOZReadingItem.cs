/*
 * Accuracy-of-zero reading in eccentricity: a nullable indication, a derived delta, error and
 * result, with method and applied weight set by calls.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests.ReadingItems
{
public interface IEccentricityAOZReadingItem
{
double? Indication { get; set; }
double? Delta { get; }
double? IndicationError { get; }
IndicationResult? Result { get; }

void SetMethod(FlvTestMethod? method);
void SetWeightApplied(double weight);
void Refresh();
}
}
