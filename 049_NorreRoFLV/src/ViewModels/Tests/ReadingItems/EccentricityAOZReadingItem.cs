/*
 * Holds one eccentricity reading and turns it into a rounded indication error and a pass, warn or
 * fail result. SetMethod and SetWeightApplied must be called with the test's method and load
 * before the error can be worked out. Indication and Delta hold the entered values, and only they
 * raise change notifications. Both derived properties are recomputed on every read from the
 * current inputs. The limit is fixed at construction as a quarter of the verification value.
 */
using ISFS.WPF.Core.ViewModels;
using System;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.FLV.ViewModels.Tests.ReadingItems
{
    public class EccentricityAOZReadingItem : BaseViewModel, IEccentricityAOZReadingItem
    {
        private double? _indication;
        private double? _delta;

        public EccentricityAOZReadingItem(double verification, double readability)
        {
            Verification = verification;
            Readability = readability;
            // The limit is a quarter of the verification value, so a verification of 0.1 gives a
            // limit of 0.025.
            MpeAoz = verification * 0.25;
        }

        /// <summary>
        /// Null until a method and an indication are set, and for the four-load method also a
        /// delta; otherwise the raw error is rounded to the readability step.
        /// </summary>
        public double? IndicationError
        {
            get
            {
                double? result;
                if (Method == null)
                {
                    result = null;
                    return result;
                }

                if (Indication == null)
                {
                    result = null;
                    return result;
                }

                double ind = 0;

                switch (Method)
                {
                    case FlvTestMethod.TwoLoad:
                        ind = Indication.Value - WeightApplied;
                        break;
                    case FlvTestMethod.TwoLoad2:
                        ind = Indication.Value - WeightApplied;
                        break;
                    case FlvTestMethod.FourLoad:
                        if (Delta == null)
                        {
                            result = null;
                            return result;
                        }

                        // Half a verification interval is added before the delta is taken off, so
                        // indication 100.0, verification 0.1, delta 0.02 and weight 100 give
                        // 100.05 - 0.02 - 100 = 0.03 before rounding.
                        double dlo = Indication.Value + 0.5 * Verification;
                        double dhi = Delta.Value;
                        ind = (dlo - dhi) - WeightApplied;
                        break;
                }

                // Rounding happens here, after the method branch, so every method's error is
                // snapped to the readability step before Result compares it.
                result = ind.RoundToProperNearest(Readability);
                return result;
            }
        }

        /// <summary>
        /// Set only through SetMethod and raises no change notification; the same holds for
        /// WeightApplied and SetWeightApplied.
        /// </summary>
        private FlvTestMethod? Method
        {
            get;
            set;
        }

        private double WeightApplied
        {
            get;
            set;
        }

        public double? Indication
        {
            get
            {
                return _indication;
            }

            set
            {
                _indication = value;
                RaisePropertyChanged("Indication");
            }
        }

        private double MpeAoz
        {
            get;
        }

        private double Readability
        {
            get;
        }

        private double Verification
        {
            get;
        }

        public double? Delta
        {
            get
            {
                return _delta;
            }

            set
            {
                _delta = value;
                RaisePropertyChanged("Delta");
            }
        }

        public IndicationResult? Result
        {
            get
            {
                // No error yet means no verdict, so a half-entered reading shows neither Pass nor
                // Fail.
                if (IndicationError == null)
                {
                    return default(IndicationResult?);
                }

                // The almost-equal check comes before the less-than check, so an error at the
                // limit is reported as a warning instead of falling through to Fail.
                if (Math.Abs(IndicationError.Value).AlmostEqual(MpeAoz))
                {
                    return IndicationResult.Warn;
                }

                // Pass needs the rounded error strictly inside the limit, so with a limit of 0.025
                // an error of -0.02 passes and 0.03 fails.
                if (Math.Abs(IndicationError.Value) < MpeAoz)
                {
                    return IndicationResult.Pass;
                }

                return IndicationResult.Fail;
            }
        }

        public void Refresh()
        {
        }

        public void SetMethod(FlvTestMethod? method)
        {
            Method = method;
        }

        public void SetWeightApplied(double weight)
        {
            WeightApplied = weight;
        }
    }
}
