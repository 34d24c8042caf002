/*
 * Maps a scale type to its platter image configuration data.
 */
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ
{
public interface IPlatterImageConfiguration
{
PlatterImageConfigurationData GetConfigurationData(ScaleType scaleType);
}
}
