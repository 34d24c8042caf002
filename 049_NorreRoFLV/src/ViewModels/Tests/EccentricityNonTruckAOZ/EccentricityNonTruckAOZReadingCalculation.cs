/*
 * Pure arithmetic for the AOZ and eccentricity readings: errors, pass/warn/fail grading and entry
 * intervals, each chosen by test method. Method A works with a delta and half a verification step.
 * Methods B and C use the indication directly, and Method C may use the readability when it is
 * finer than the verification interval. The eccentricity error subtracts the AOZ error, so callers
 * compute the AOZ error first. A missing method or required input yields null rather than a
 * number.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using System;

// ReSharper disable CheckNamespace
namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ
{
    public class EccentricityNonTruckAOZReadingCalculation : IEccentricityNonTruckAOZReadingCalculation
    {
        public double? GetAozError(FlvTestMethod? method, double aozWeightApplied, double aozVerification, double aozErrorReadability, double? aozIndication, double? aozDelta)
        {
            if(method == null)
            {
                return null;
            }

            if(aozIndication == null)
            {
                return null;
            }

            // Stays 0 for a method value outside A, B and C, which then returns 0 after rounding
            // rather than null.
            double error = 0;

            switch(method.Value)
            {
                case FlvTestMethod.Method_A:
                    if(aozDelta == null)
                    {
                        return null;
                    }
                    // Example: indication 10.0, verification 0.1, delta 0.02 and load 10 give 10 +
                    // 0.05 - 0.02 - 10 = 0.03, before rounding to aozErrorReadability.
                    error = aozIndication.Value + 0.5 * aozVerification - aozDelta.Value - aozWeightApplied;
                    break;
                case FlvTestMethod.Method_B:
                case FlvTestMethod.Method_C:
                    error = aozIndication.Value - aozWeightApplied;
                    break;
            }

            return error.RoundToProperNearest(aozErrorReadability);
        }

        public double? GetEccentricityError(FlvTestMethod? method, double weightApplied, double verification, double? aozError, double? eccentricityIndication, double? eccentricityDelta, double eccentricityReadability)
        {
            if(method == null)
            {
                return null;
            }

            // Uses the same formulas as the AOZ error, with the AOZ error then subtracted. Example
            // for Method B: indication 100.1, load 100 and AOZ error 0.03 give 0.07. Method A
            // rounds with RoundToProperNearest, while B and C use RoundToNearestPrecision; other
            // methods return null.
            if(method == FlvTestMethod.Method_A)
            {
                if(eccentricityIndication == null || eccentricityDelta == null || aozError == null)
                {
                    return null;
                }
                return ( eccentricityIndication.Value + 0.5 * verification - eccentricityDelta.Value - weightApplied - aozError.Value ).RoundToProperNearest( eccentricityReadability );
            }
            else if (method == FlvTestMethod.Method_B || method == FlvTestMethod.Method_C)
            {
                if (eccentricityIndication == null || aozError == null)
                {
                    return null;
                }
                return ( eccentricityIndication.Value - weightApplied - aozError.Value ).RoundToNearestPrecision( eccentricityReadability );
            }

            return null;
        }

        public double? GetAbsEccentricityError(double? eccentricityError)
        {
            return eccentricityError == null ? null : (double?)Math.Abs(eccentricityError.Value);
        }

        public IndicationResult? GetEccentricityResult(double? eccentricityError, double eccentricityMpe)
        {
            var aboluteResult = GetAbsEccentricityError(eccentricityError);

            if(aboluteResult == null)
            {
                return null;
            }

            // Checked before the comparison, so a value within AlmostEqual's tolerance of the MPE
            // grades as Warn rather than Pass or Fail. Example with MPE 0.05: an error of -0.05
            // gives Warn, 0.04 gives Pass and 0.06 gives Fail.
            if(aboluteResult.AlmostEqual(eccentricityMpe))
            {
                return IndicationResult.Warn;
            }

            return aboluteResult < eccentricityMpe ? IndicationResult.Pass : IndicationResult.Fail;
        }

        public double GetEccentricityInterval(FlvTestMethod? method, double eccentricityReadability, double eccentricityVerification)
        {
            if(method == null)
            {
                return eccentricityVerification;
            }

            double interval;
            switch(method.Value)
            {
                case FlvTestMethod.Method_A:
                case FlvTestMethod.Method_B:
                    interval = eccentricityVerification;
                    break;
                case FlvTestMethod.Method_C:
                    // Method C uses the readability when it is finer than verification, else a
                    // tenth of verification. Example: readability 0.01 with verification 0.1 gives
                    // 0.01, and readability 0.1 with verification 0.1 also gives 0.01.
                    interval = eccentricityReadability < eccentricityVerification ? eccentricityReadability : eccentricityVerification / 10.0;
                    break;
                default:
                    // Reached only for a method value outside A, B and C.
                    throw new InvalidOperationException($"Interval is not intended to calculate interval when Method is: {method}");
            }
            return interval;
        }

        /// <summary>
        /// Makes the same choice as GetEccentricityInterval, applied to the AOZ values. A null
        /// method falls back to the verification interval.
        /// </summary>
        public double GetAozInterval(FlvTestMethod? method, double aozVerification, double aozReadability)
        {
            if(method == null)
            {
                return aozVerification;
            }

            switch(method.Value)
            {
                case FlvTestMethod.Method_A:
                case FlvTestMethod.Method_B:
                    return aozVerification;
                case FlvTestMethod.Method_C:
                    if(aozReadability < aozVerification)
                    {
                        return aozReadability;
                    }
                    return aozVerification / 10.0;
            }
            throw new InvalidOperationException($"Interval is not intended to calculate interval when Method is: {method}");
        }

        public double GetEccentricityDeltaInterval(double eccentricityVerification)
        {
            return eccentricityVerification / 10.0;
        }

        public double GetAoZDeltaInterval(double aozVerification)
        {
            return aozVerification / 10.0;
        }

        /// <summary>
        /// Rounds to a tenth of verification when no arguments are passed and in every case except
        /// Method C with a finer readability. Example: verification 1 with readability 0.05 gives
        /// 0.05 for Method C and 0.1 for Method B.
        /// </summary>
        public double GetAozErrorReadability(double aozVerification, (FlvTestMethod? method, double aozReadability)? optionalArgs = null)
        {
            if(optionalArgs == null)
            {
                return aozVerification / 10.0;
            }

            if(optionalArgs.Value.method == FlvTestMethod.Method_C && optionalArgs.Value.aozReadability < aozVerification)
            {
                return optionalArgs.Value.aozReadability;
            }

            return aozVerification / 10.0;
        }
    }
}
