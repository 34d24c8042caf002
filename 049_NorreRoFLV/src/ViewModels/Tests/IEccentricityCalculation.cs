/*
 * Eccentricity MPE contract: the current MPE, its display format, a result, and the MPE for any
 * applied weight.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests
{
public interface IEccentricityCalculation
{
double MPE { get; }
string MpeFormat { get; }
IndicationResult? Result { get; }

WeightAppliedMpe GetWeightAppliedMpe(double weightApplied);
}
}
