/*
 * Eccentricity test contracts. The test exposes its method, MPE, accuracy of zero and reading
 * rows, with OnReadingChanged as the hook through which readings report edits. The MPE data part
 * carries the test, finest and weight ranges, the range flags and the applied weight, and maps any
 * weight to its range.
 */
using System.Collections.ObjectModel;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests
{
internal enum RailDirection
{
OneWay,

TwoWays
}

public interface IEccentricityTestViewModel : IEccentricityMpeCalculationData
{
EnumListItem<FlvTestMethod> Method { get; }
double? Range { get; }
double MPE { get; }

void OnReadingChanged();

IAccuracyOfZero AccuracyOfZero { get; }

ObservableCollection<EccentricityReadingItem> Readings { get; }

bool AnyReadingsWithEmptyResult { get; }
}

public interface IEccentricityMpeCalculationData
{
Range CurrentTestRange { get; }
Range FinestRange { get; }
Range CurrentWeightRange { get; }

bool IsPeriodicInspection { get; }
bool IsMultiRange { get; }
bool IsMultiInterval { get; }
double WeightApplied { get; }
string CertificateDeviceClass { get; }

Range GetWeightRange(double weightApplied);
}
}
