/*
 * Adds scale type and an any-failed flag to eccentricity test data and MPE inputs.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests
{
public interface IEccentricityNonTruckTestViewModelData : IEccentricityTestViewModel, IEccentricityMpeCalculationData
{
EnumListItem<ScaleType> ScaleType { get; }
bool AnyReadingsFailed { get; }
}
}
