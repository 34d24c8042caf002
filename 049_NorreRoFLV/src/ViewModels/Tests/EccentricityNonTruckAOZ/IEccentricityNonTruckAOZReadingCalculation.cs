/*
 * Declares the arithmetic behind one eccentricity and accuracy-of-zero reading: step intervals for
 * the entry fields, the errors, and the result from an error and an MPE. Errors and results are
 * nullable, so an implementation can return no value while an indication or delta is missing.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ
{
public interface IEccentricityNonTruckAOZReadingCalculation
{
double GetEccentricityDeltaInterval(double eccentricityVerification);

double GetAoZDeltaInterval(double aozVerification);

double GetEccentricityInterval(FlvTestMethod? method, double eccentricityReadability, double eccentricityVerification);

double GetAozInterval(FlvTestMethod? method, double aozVerification, double aozReadability);

IndicationResult? GetEccentricityResult(double? eccentricityError, double eccentricityMpe);

/// <summary>
/// Takes the accuracy-of-zero error as an input, which GetAozError can supply.
/// </summary>
double? GetEccentricityError(FlvTestMethod? method,
                              double weightApplied,
                              double verification,
                              double? aozError,
                              double? eccentricityIndication,
                              double? eccentricityDelta,
                              double eccentricityReadability);

/// <summary>
/// The method and readability pair is optional as a whole; when it is null, only the verification
/// value is passed.
/// </summary>
double GetAozErrorReadability(double aozVerification,
                               (FlvTestMethod? method, double aozReadability)? optionalArgs = null);

double? GetAozError(FlvTestMethod? method,
                     double aozWeightApplied,
                     double aozVerification,
                     double aozErrorReadability,
                     double? aozIndication,
                     double? aozDelta);
}
}
