using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels
{
/// <summary>
/// Representa una regla de decision en cuanto al intervalo permitido de inspeccion. 
/// </summary>
internal interface IInspectionFrequencyPolicy
{
/// <summary>
/// Maps a certificate and its device use to the inspection interval it permits.
/// </summary>
InspectionFrequency EvaluatePolicy(IFLVCertificate certificate, DeviceUse deviceUse);
}

/// <summary>
/// NoDefault is the first member, so it is the value of an uninitialised InspectionFrequency.
/// </summary>
internal enum InspectionFrequency
{
NoDefault,

OneYear,

TwoYears
}
}
