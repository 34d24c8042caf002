/*
 * Models one calibration row that pairs a calibration value with a referenced value. The row
 * derives a result from a formula named by ResultFunc and grades it against a range named by
 * PassFunc. Formula or range names it does not recognise fall through to the base class's
 * versions. ToModel copies the row into a certificate model with four-decimal formatting. The
 * validator beside the view model requires both values except in the relaxed section.
 */
using System;
using System.Linq;
using FluentValidation;
using VALTEMEX.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Helpers;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;

namespace NorreRo.PPM.ViewModels.Calibration.CalibrationInfo
{
    public class CalibrationInfoReferenceTestPointVM : CalibrationInfoVM
    {
        private decimal? _referencedValue;
        private int? _testPoint;

        public CalibrationInfoReferenceTestPointVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }

        public override PRIRONOR.Certificates.PPM.Models.CalibrationInfo.CalibrationInfo ToModel()
        {
            // The mapper fills a fresh instance from the data factory. Each value's Format is then
            // set only if that value is present.
            var model = _mapper.Map<CalibrationInfoReferenceTestPointVM, CalibrationInfoReferenceTestPoint>(this, _certificateDataFactory.CreateCalibrationInfoReferenceTestPoint());

            if (model.CalibrationValue != null)
            {
                model.CalibrationValue.Format = "F4";
            }

            if (model.ReferencedValue != null)
            {
                model.ReferencedValue.Format = "F4";
            }

            if (model.ResultValue != null)
            {
                model.ResultValue.Format = "F4";
            }

            return model;
        }

        protected override decimal? CalculateResult()
        {
            // This local constant scales ratios to percent and has nothing to do with the
            // TestPoint property.
            const int testPoint = 100; // Percentages => 1 x 100% = 100

            // Formula names are matched without regard to case, so "ref-val" selects the same
            // branch as "REF-VAL". A null ResultFunc goes to the base version.
            switch (ResultFunc?.ToUpperInvariant())
            {
                case "REF-VAL":
                    // Example: reference 10.5 and value 10.2 give 0.3. The result is null if
                    // either value is missing.
                    return ReferencedValue != null && CalibrationValue != null
                        ? ReferencedValue.Value - CalibrationValue.Value
                        : (decimal?)null;

                // Example: reference 50 and value 4 give 46 / 46.0483 × 100 ≈ 99.895. A missing
                // value makes valW null, and the lifted multiply keeps it null.
                case "(REF-VAL)/46.0483*100":
                    var valW = ReferencedValue != null && CalibrationValue != null
                        ? (ReferencedValue.Value - CalibrationValue.Value) / 46.0483m
                        : (decimal?)null;

                    return valW * testPoint;

                case "VAL/REF*60":
                    // This check runs before the division so that a zero reference yields 0
                    // instead of throwing. A null reference compares unequal to 0 and falls to the
                    // null check below. Example: value 5 and reference 10 give 30.
                    if (ReferencedValue == 0m)
                    {
                        return 0m;
                    }
                    if (CalibrationValue != null && ReferencedValue != null)
                    {
                        return CalibrationValue.Value / ReferencedValue.Value * 60;
                    }
                    return null;

                case "(REF-VAL)/VAL*100":
                    // A null calibration value also passes this test, because null is not equal to
                    // 0. The difference then becomes null and so does the result. Only a real zero
                    // returns 0.
                    if (CalibrationValue != 0m)
                    {
                        var difference = ReferencedValue != null && CalibrationValue != null
                            ? ReferencedValue.Value - CalibrationValue.Value
                            : (decimal?)null;
                        // Example: reference 102 and value 100 give 2 / 100 × 100 = 2.
                        var ratio = difference / CalibrationValue;

                        return ratio * testPoint;
                    }

                    return 0m;

                default:
                    return base.CalculateResult();
            }
        }

        protected override IndicationResult? CalculatePass()
        {
            // If a formula is set but produced no result, no verdict is given rather than a Fail.
            // If no formula is set, the code goes on and grades the raw values.
            if (ResultValue == null && !string.IsNullOrWhiteSpace(ResultFunc))
            {
                return null;
            }

            // Range names are matched case-insensitively. Each branch returns Pass only when the
            // value lies within both bounds, with the almost-equal helpers governing the edges.
            switch (PassFunc?.ToUpperInvariant())
            {
                case "FROM_-200_TO_200":
                    return ResultValue.GreaterThanOrAlmostEqual(-200) && ResultValue.LessThanOrAlmostEqual(200)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_-75_TO_75":
                    // This range uses plain comparisons instead of the almost-equal helpers. A
                    // null ResultValue makes both comparisons false, so it yields Fail.
                    return ResultValue >= -75 && ResultValue <= 75
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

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
                    // Without a formula there is no result to grade, so both raw values must lie
                    // in 23.5–26.5 for a Pass. If either value is missing, no verdict is given.
                    if (string.IsNullOrWhiteSpace(ResultFunc))
                    {
                        return (CalibrationValue == null || ReferencedValue == null)
                            ? (IndicationResult?)null
                            : (CalibrationValue.GreaterThanOrAlmostEqual(23.5m) &&
                               CalibrationValue.LessThanOrAlmostEqual(26.5m) &&
                               ReferencedValue.GreaterThanOrAlmostEqual(23.5m) &&
                               ReferencedValue.LessThanOrAlmostEqual(26.5m))
                                    ? IndicationResult.Pass
                                    : IndicationResult.Fail;
                    }

                    // With a formula set, only the computed result is graded.
                    return ResultValue.GreaterThanOrAlmostEqual(23.5m) &&
                               ResultValue.LessThanOrAlmostEqual(26.5m)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_18.5_TO_21.5":
                    return ResultValue.GreaterThanOrAlmostEqual(18.5m) &&
                               ResultValue.LessThanOrAlmostEqual(21.5m)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_8_TO_9":
                    return ResultValue.GreaterThanOrAlmostEqual(8m) &&
                               ResultValue.LessThanOrAlmostEqual(9m)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_-0.5_TO_0.5":
                    return ResultValue.GreaterThanOrAlmostEqual(-0.5m) &&
                               ResultValue.LessThanOrAlmostEqual(0.5m)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_-1.0_TO_1.0":
                    return ResultValue.GreaterThanOrAlmostEqual(-1.0m) &&
                               ResultValue.LessThanOrAlmostEqual(1.0m)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_-2_TO_2":
                    return ResultValue.GreaterThanOrAlmostEqual(-2.0m) &&
                               ResultValue.LessThanOrAlmostEqual(2.0m)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                case "FROM_-5_TO_5":
                    return ResultValue.GreaterThanOrAlmostEqual(-5.0m) && 
                               ResultValue.LessThanOrAlmostEqual(5.0m)
                        ? IndicationResult.Pass
                        : IndicationResult.Fail;

                default:
                    return base.CalculatePass();
            }
        }

        #region Custom Properties

        /// <summary>
        /// The derived result and the limits verdict both depend on this value.
        /// </summary>
        public decimal? ReferencedValue
        {
            get { return _referencedValue; }
            set
            {
                if (_referencedValue == value) return;
                _referencedValue = value;
                // Raising change notices for ResultValue and LimitsResult makes bindings re-read
                // them. The early return above means an unchanged value raises no notices.
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(ResultValue));
                RaisePropertyChanged(nameof(LimitsResult));
            }
        }

        /// <summary>
        /// TestPoint is only stored and announced, because neither calculation here reads it.
        /// </summary>
        public int? TestPoint
        {
            get { return _testPoint; }
            set
            {
                if(_testPoint == value) return;
                _testPoint = value;
                RaisePropertyChanged();
            }
        }

        #endregion
    }

    /// <summary>
    /// Same pattern as the LED validator, but for the flow sensor calibration section and without
    /// an LED count.
    /// </summary>
    public class CalibrationInfoReferenceTestPointVMValidator : MiraCalBaseValidator<CalibrationInfoReferenceTestPointVM>
    {
        private static readonly SectionCondition[] LooseScreenParts = {
            new SectionCondition("FlowSensorCalibration","*"),
        };

        private static bool LooseScreenPartValidation(CalibrationInfoReferenceTestPointVM x)
        {
            return !LooseScreenParts.Any(p => p.IsConditionMet(x.Section, x.Name));
        }

        public CalibrationInfoReferenceTestPointVMValidator()
        {
            // NotEmpty fails on null or zero. The message key ends with the row's Name.
            RuleFor(x => x.CalibrationValue)
                .NotEmpty()
                .When(LooseScreenPartValidation)
                .WithMessage("{0}", vm => "RuleReq_Value_" + vm.Name);

            RuleFor(x => x.ReferencedValue)
                .NotEmpty()
                .When(LooseScreenPartValidation)
                .WithMessage("{0}", vm => "RuleReq_ReferenceValue_" + vm.Name);
        }
    }
}
