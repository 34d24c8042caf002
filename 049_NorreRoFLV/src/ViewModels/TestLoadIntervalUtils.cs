/*
 * Works out step sizes and an interval for eccentricity test loads from the range type, the test
 * method, the AoZ indication and the device ranges. Both public methods follow the same shape. The
 * delta range rule returns the single range readability at once. MpeBelow reads ranges from the
 * device by load at the AoZ, and range types ordered below MpeBelow use the caller's verification
 * and readability. Missing values fall back to 1.
 */
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.Common.Utils;
using System;

namespace NorreRo.FLV.ViewModels
{
    public static class TestLoadIntervalUtils
    {
        /// <summary>
        ///     Gets/Calculates the eccentricity test load decrement and increment.
        /// </summary>
        /// <returns>The calculated decrement and increment.</returns>
        public static (double decrement, double increment) CalculateTestLoadIncrementDecrement(RangeType rangeType, FlvTestMethod? testMethod, double indicationAoz, FLVDevice device, double? currentRangeVerification, double? currentRangeReadability, bool isDeltaRangeRule)
        {
            double decrement, increment;
            // Under the delta range rule both steps equal the single range readability, whatever
            // the range type, method or AoZ.
            if (isDeltaRangeRule)
            {
                var readability = device.GetRange(RangeOption.SingleRange).Readability;
                return ((double)readability, (double)readability);
            }
            // Range types ordered above MpeBelow match neither case below, so both steps stay 0.
            decrement = 0;
            increment = 0;
            var currentRange = device.GetRangeByLoad(indicationAoz);
            switch (rangeType)
            {
                case RangeType.MpeBelow:
                    // For adjustment with readability finer than verification, the steps use the
                    // readability of the ranges probed around the AoZ. A probe that finds no range
                    // falls back to the readability at the AoZ.
                    if (testMethod == FlvTestMethod.Adjustment && currentRange.Readability < currentRange.Verification)
                    {
                        var (minusRange, plusRange) = GetRangesOnEdge(indicationAoz, device);
                        increment = plusRange?.Readability.ActualValue ?? currentRange.Readability.ActualValue;
                        decrement = minusRange?.Readability.ActualValue ?? currentRange.Readability.ActualValue;
                    }
                    else if (testMethod == FlvTestMethod.Adjustment
                             || testMethod == FlvTestMethod.AccuracyFor1_2_3_Range)
                    {
                        // Near a range edge the range of the device profile may differ from the range of the
                        // certificate, so the ranges just around the AoZ are used for the test load steps.
                        var (minusRange, plusRange) = GetRangesOnEdge(indicationAoz, device);
                        // Accuracy 1/2/3 steps by the full verification of the probed range and
                        // adjustment by a tenth of it. With verification 0.5 that gives 0.5 or
                        // 0.05, and a missing range gives 1.
                        decrement = (testMethod == FlvTestMethod.AccuracyFor1_2_3_Range ? minusRange?.Verification.ActualValue : minusRange?.Verification.ActualValue * 0.1) ?? 1; // lower
                        increment = (testMethod == FlvTestMethod.AccuracyFor1_2_3_Range ? plusRange?.Verification.ActualValue : plusRange?.Verification.ActualValue * 0.1) ?? 1; // upper
                    }
                    else
                    {
                        // Every other method, null included, steps by the caller's verification,
                        // or by 1 when that is null.
                        decrement = currentRangeVerification ?? 1;
                        increment = currentRangeVerification ?? 1;
                    }
                    break;
                case RangeType _ when rangeType < RangeType.MpeBelow:
                    // This lifted comparison is false when either value is null, so an adjustment
                    // with a missing value goes to the tenth-of-verification branch.
                    if (testMethod == FlvTestMethod.Adjustment
                        && currentRangeReadability < currentRangeVerification)
                    {
                        decrement = currentRangeReadability ?? 1;
                        increment = currentRangeReadability ?? 1;
                    }
                    else if (testMethod == FlvTestMethod.Adjustment 
                             || testMethod == FlvTestMethod.AccuracyFor4_And_5_Range)
                    {
                        // A null verification makes the product null and gives 1; verification 2
                        // gives 0.2.
                        decrement = (currentRangeVerification * 0.1) ?? 1;
                        increment = (currentRangeVerification * 0.1) ?? 1;
                    }
                    else
                    {
                        decrement = currentRangeVerification ?? 1;
                        increment = currentRangeVerification ?? 1;
                    }
                    break;
            }
            
            return (decrement, increment);
        }

        /// <summary>
        ///     Gets/Calculates the eccentricity test load interval.
        /// </summary>
        /// <returns>The calculated interval.</returns>
        public static double CalculateIndicationInterval(
            RangeType rangeType,
            FlvTestMethod? testMethod,
            double indicationAoz,
            FLVDevice device,
            double? currentRangeVerification,
            double? currentRangeReadability,
            bool isDeltaRangeRule)
        {
            // Same delta range rule as in the step calculation, returning the readability as the
            // interval.
            if (isDeltaRangeRule)
            {
                return (double)device.GetRange(RangeOption.SingleRange).Readability;
            }


            var currentRange = device.GetRangeByLoad(indicationAoz);
            switch (rangeType)
            {
                case RangeType.MpeBelow:
                    // Here the readability comes from the range at the AoZ itself, not from ranges
                    // probed around it.
                    if (testMethod == FlvTestMethod.Adjustment && currentRange.Readability < currentRange.Verification)
                    {
                        return currentRange.Readability.ActualValue;
                    }
                    // In MpeBelow the interval uses a tenth of verification for
                    // AccuracyFor4_And_5_Range too, whereas the step calculation gives that method
                    // the caller's verification.
                    if (testMethod == FlvTestMethod.Adjustment
                        || testMethod == FlvTestMethod.AccuracyFor4_And_5_Range)
                    {
                        return (currentRange?.Verification.ActualValue * 0.1) ?? 1;
                    }
                    if (testMethod == FlvTestMethod.AccuracyFor1_2_3_Range)
                    {
                        return currentRange?.Verification.ActualValue ?? 1;
                    }

                    // Remaining methods, null included, use the caller's verification or 1.
                    return currentRangeVerification ?? 1;
                case RangeType _ when rangeType < RangeType.MpeBelow:
                    if (testMethod == FlvTestMethod.Adjustment
                        && currentRangeReadability < currentRangeVerification)
                    {
                        return currentRangeReadability ?? 1;
                    }
                    if (testMethod == FlvTestMethod.Adjustment
                        || testMethod == FlvTestMethod.AccuracyFor4_And_5_Range)
                    {
                        return (currentRangeVerification * 0.1) ?? 1;
                    }

                    return currentRangeVerification ?? 1;
            }

            // Range types above MpeBelow match neither case and get an interval of 1.
            return 1;
        }

        /// <summary>
        /// The probe offset is half a tenth of the verification at the AoZ. Verification 0.02 gives
        /// 0.001, so ranges are looked up at the AoZ plus and minus 0.001.
        /// </summary>
        private static (Range minus, Range plus) GetRangesOnEdge(
            double indicationAoz,
            FLVDevice device)
        {
            // Half of a tenth of the verification interval of the range at the AoZ.
            var error = (double)device.GetRangeByLoad(indicationAoz).Verification * 0.1 / 2;

            return (device.GetRange(indicationAoz + error, 0, true), // Use extended range here, so it will work in manual mode before AoZ determination
                device.GetRange(indicationAoz - error, 0, true));
        }
    }
}
