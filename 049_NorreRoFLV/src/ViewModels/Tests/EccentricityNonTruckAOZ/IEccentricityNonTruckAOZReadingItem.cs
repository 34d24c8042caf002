/*
 * One reading row of the non-truck eccentricity test with its accuracy-of-zero part: editable
 * indications and deltas, derived errors and result, and entry intervals. It observes both
 * weight-setting view models and is a numbered platter point.
 */
using System;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ
{
public interface IEccentricityNonTruckAOZReadingItem : IAOZObserver, IEccentricityObserver, IReadingPoint
{
double? EccentricityIndication { get; set; }

double? EccentricityDelta { get; set; }

double? EccentricityError { get; }

IndicationResult? EccentricityResult { get; }

double? AOZIndication { get; set; }

double? AOZDelta { get; set; }

double? AOZError { get; }

event EventHandler<IndicationResult?> EccentricityResultChanged;

event EventHandler IndicationChanged;

void ResetIndications();

void UpdateTestMethod(FlvTestMethod? method);

double EccentricityInterval { get; }

double EccentricityDeltaInterval { get; }

double AOZInterval { get; }

double AOZDeltaInterval { get; }
}
}
