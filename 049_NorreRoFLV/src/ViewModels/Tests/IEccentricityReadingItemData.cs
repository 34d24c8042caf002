/*
 * One eccentricity reading's state: an editable indication, a derived delta and result, a refresh
 * call, and conversion to and from the stored reading.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests
{
public interface IEccentricityReadingItemData
{
double? Indication { get; set; }
double? Delta { get; }
IndicationResult? Result { get; }

void Refresh();

void Restore(EccentricityReading reading);

EccentricityReading GetReading();

IEccentricityTestViewModel TestModelData { get; }
}
}
