/*
 * Per-reading eccentricity results: a nullable error, a result paired with an extra flag, and
 * entry intervals.
 */
using System;

using PRIRONOR.Certificates.Common.Models;



namespace NorreRo.FLV.ViewModels.Tests
{
public interface IEccentricityReadingItemCalculations
{
double? WeighError { get; }

Tuple<IndicationResult?, bool> GetResult();

double Interval { get; }
double DeltaInterval { get; }
}
}
