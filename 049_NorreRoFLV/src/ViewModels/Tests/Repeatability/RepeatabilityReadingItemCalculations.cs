/*
 * Works out a repeatability reading's weighing error and its pass, warn or fail result from a
 * shared data object. The reading supplies the indication and delta. The owning test view model
 * supplies the method, weight applied, range verification and MPE. Nothing is cached and no
 * rounding is applied, so each read recomputes from the current data, and Result reaches
 * WeighError again through AbsWeighError.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using System;

namespace NorreRo.FLV.ViewModels.Tests.Repeatability
{
    public class RepeatabilityReadingItemCalculations
    {
        private IRepeatabilityReadingItemData _data;

        public RepeatabilityReadingItemCalculations(IRepeatabilityReadingItemData data)
        {
            _data = data;
        }

        public double? WeighError
        {
            get
            {
                double? result;
                if (_data.Indication == null)
                {
                    result = null;
                    return result;
                }

                // A missing method makes the switch value null, which falls to the default branch
                // and yields no error.
                switch (_data.TestViewModel.Method?.Value)
                {
                    case FlvTestMethod.TwoLoad:
                        // Indication is known to be non-null here, so the error stays null only
                        // while no weight is applied.
                        result = (_data.Indication - _data.TestViewModel.WeightApplied);
                        break;
                    case FlvTestMethod.TwoLoad2:
                        result = (_data.Indication - _data.TestViewModel.WeightApplied);
                        break;
                    case FlvTestMethod.FourLoad:
                        if (_data.Delta == null)
                        {
                            result = null;
                            return result;
                        }

                        // Nullable arithmetic lets any null operand make the whole error null;
                        // indication 50.0, verification 0.2, delta 0.05 and weight 50 give 50.1 -
                        // 0.05 - 50 = 0.05.
                        result = ((_data.Indication + 0.5 * _data.TestViewModel.RangeVerification) - _data.Delta - _data.TestViewModel.WeightApplied);
                        break;
                    // Any method other than the three handled here leaves the error unknown rather
                    // than zero.
                    default:
                        result = null;
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Feeds both checks in Result, which compare the size of the error against MPE regardless
        /// of sign.
        /// </summary>
        public double? AbsWeighError
        {
            get
            {
                double? result;

                if (WeighError == null)
                {
                    result = null;
                    return result;
                }

                result = Math.Abs(WeighError.Value);
                return result;
            }
        }

        public IndicationResult? Result
        {
            get
            {
                if (WeighError == null)
                {
                    return default(IndicationResult?);
                }

                // This equality test runs before the comparisons so that an error sitting on the
                // limit is reported as a warning rather than Pass or Fail.
                if (AbsWeighError.AlmostEqual(_data.TestViewModel.MPE))
                {
                    return IndicationResult.Warn;
                }

                // Here AbsWeighError is known to be non-null, so with an MPE of 0.1 an error of
                // -0.05 passes and 0.12 fails.
                if (AbsWeighError < _data.TestViewModel.MPE)
                {
                    return IndicationResult.Pass;
                }

                return IndicationResult.Fail;
            }
        }
    }
}
