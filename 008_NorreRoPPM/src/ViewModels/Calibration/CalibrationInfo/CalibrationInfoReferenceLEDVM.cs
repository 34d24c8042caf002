/*
 * Calibration row for a reference LED check: it adds a referenced value and an LED count to the
 * inherited calibration value, chooses a result formula by the ResultFunc string and a pass range
 * by the PassFunc string. Strings are matched upper-cased and invariant, so their case does not
 * matter, and an unknown or null string falls back to the base implementation. ToModel maps the
 * row onto a reference-LED model and fixes the display format of its numeric fields.
 */
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using NorreRo.Core;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Core.Processes;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.PPM.ViewModels.Calibration.CalibrationInfo
{
    using CalibrationInfo = PRIRONOR.Certificates.PPM.Models.CalibrationInfo.CalibrationInfo;

    public class CalibrationInfoReferenceLEDVM : CalibrationInfoVM
    {
        public CalibrationInfoReferenceLEDVM(IPPMCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory,
            BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }

        public override CalibrationInfo ToModel()
        {
            // Maps this view-model's properties onto a fresh reference-LED model from the factory,
            // then sets the .NET fixed-point format of each value that is present: four decimals,
            // or none for the LED count.
            var c = _mapper.Map(this, _certificateDataFactory.CreateCalibrationInfoReferenceLed());

            if (c.CalibrationValue != null)
                c.CalibrationValue.Format = "F4";

            if (c.LEDCount != null)
                c.LEDCount.Format = "F0";

            if (c.ReferencedValue != null)
                c.ReferencedValue.Format = "F4";

            if (c.ResultValue != null)
                c.ResultValue.Format = "F4";

            return c;
        }

        private decimal? _referencedValue;
        public decimal? ReferencedValue
        {
            get => _referencedValue;
            set
            {
                if (_referencedValue == value) return;
                _referencedValue = value;
                RaisePropertyChanged(nameof(ReferencedValue));
                // The result and the pass verdict depend on the referenced value, so bound views
                // are told to re-read both.
                RaisePropertyChanged(nameof(ResultValue));
                RaisePropertyChanged(nameof(LimitsResult));
            }
        }

        private decimal? _lEDCount;
        public decimal? LEDCount
        {
            get => _lEDCount;
            set
            {
                if (_lEDCount == value) return;
                _lEDCount = value;
                RaisePropertyChanged(nameof(LEDCount));
            }
        }

        protected override decimal? CalculateResult()
        {           
            // Multiplier for the percentage formulas.
            const int LedCount1 = 100;

            // Nullable decimal arithmetic propagates null, so a missing referenced or calibration
            // value gives a null result, e.g. REF 10, VAL 8 gives 2 for "REF-VAL", but a null VAL
            // gives null.
            switch (ResultFunc?.ToUpperInvariant())
            {
                case "REF-VAL":
                    return ReferencedValue - CalibrationValue;

                case "(REF-VAL)/46.0483*100":
                    var formulaResult = (ReferencedValue - CalibrationValue) / 46.0483M;
                    return formulaResult * LedCount1;

                case "VAL/REF*60":
                    // A zero reference returns 0 instead of dividing by zero; REF 10, VAL 5 gives
                    // 5/10*60 = 30.
                    return ReferencedValue == 0 ? 0 : (CalibrationValue / ReferencedValue) * 60;

                case "(REF-VAL)/VAL*100":
                    // A zero calibration value returns 0 before dividing; REF 11, VAL 10 gives
                    // (1/10)*100 = 10.
                    if (CalibrationValue == 0) return 0;
                    var diff = ReferencedValue - CalibrationValue;
                    var result = diff / CalibrationValue;
                    return result * LedCount1;
            }

            return base.CalculateResult();
        }

        protected override IndicationResult? CalculatePass()
        {
            // With a result formula set but no result yet, there is no verdict; with no formula,
            // the range checks below still run on ResultValue.
            if (ResultValue == null && !string.IsNullOrWhiteSpace(ResultFunc)) return null;

            switch (PassFunc?.ToUpperInvariant())
            {
                case "FROM_-200_TO_200":
                    return ResultValue.GreaterThanOrAlmostEqual(-200) && ResultValue.LessThanOrAlmostEqual(200)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_-75_TO_75":
                    // This range is checked with plain comparisons, which with a null ResultValue
                    // are false and give Fail.
                    return ResultValue >= -75 && ResultValue <= 75 ? IndicationResult.Pass : IndicationResult.Fail;

                case "FROM_-50_TO_50":
                    return ResultValue.GreaterThanOrAlmostEqual(-50) && ResultValue.LessThanOrAlmostEqual(50)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_-25_TO_25":
                    return ResultValue.GreaterThanOrAlmostEqual(-25) && ResultValue.LessThanOrAlmostEqual(25)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_75_TO_125":
                    return ResultValue.GreaterThanOrAlmostEqual(75) && ResultValue.LessThanOrAlmostEqual(125)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_23.5_TO_26.5":
                    // With a result formula the computed result is range-checked; without one,
                    // both raw readings must each lie in the range.
                    if (!string.IsNullOrWhiteSpace(ResultFunc))
                    {
                        return ResultValue.GreaterThanOrAlmostEqual(23.5M) && ResultValue.LessThanOrAlmostEqual(26.5M)
                            ? IndicationResult.Pass
                            : IndicationResult.Fail;
                    }
                    // No verdict until both readings exist.
                    if (CalibrationValue == null || ReferencedValue == null) return null;
                    return CalibrationValue.GreaterThanOrAlmostEqual(23.5M) && CalibrationValue.LessThanOrAlmostEqual(26.5M) &&
                        ReferencedValue.GreaterThanOrAlmostEqual(23.5M) && ReferencedValue.LessThanOrAlmostEqual(26.5M)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_18.5_TO_21.5":
                    return ResultValue.GreaterThanOrAlmostEqual(18.5M) && ResultValue.LessThanOrAlmostEqual(21.5M)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_8_TO_9":
                    return ResultValue.GreaterThanOrAlmostEqual(8) && ResultValue.LessThanOrAlmostEqual(9)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_-0.5_TO_0.5":
                    return ResultValue.GreaterThanOrAlmostEqual(-.5M) && ResultValue.LessThanOrAlmostEqual(.5M)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_-1.0_TO_1.0":
                    return ResultValue.GreaterThanOrAlmostEqual(-1.0M) && ResultValue.LessThanOrAlmostEqual(1.0M)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_-2_TO_2":
                    return ResultValue.GreaterThanOrAlmostEqual(-2) && ResultValue.LessThanOrAlmostEqual(2)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_-5_TO_5":
                    return ResultValue.GreaterThanOrAlmostEqual(-5) && ResultValue.LessThanOrAlmostEqual(5)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

            }

            // Any other PassFunc, including null, is left to the base rule.
            return base.CalculatePass();
        }
    }
}
