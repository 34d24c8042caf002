/*
 * Extends the plain calibration step with a second, referenced reading. The user enters a
 * calibration value and a reference value, and CalculateResult combines them by the formula named
 * in ResultFunc. CalculatePass then grades that result against a range named by PassFunc. Both
 * switches upper-case their key and hand unknown keys to CalibrationInfoVM, so its "VAL" formula
 * and its ranges also work here. ToModel copies the view model into a reference model and sets
 * display formats on its values. The validator requires both readings on active steps outside the
 * listed verification sections.
 */
using FluentValidation;
using System;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Helpers;
using NorreRo.PPM.LookupFiles;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;

namespace NorreRo.PPM.ViewModels.Calibration.CalibrationInfo
{
    /// <summary>
    /// Adds the referenced reading and the formulas that need both readings; ResultValue,
    /// CalibrationValue and the IsActive rules come from CalibrationInfoVM.
    /// </summary>
    public class CalibrationInfoReferenceVM : CalibrationInfoVM
    {
        public CalibrationInfoReferenceVM(IPPMCertificate certificate
            , IProxy proxy
            , ICertificateNavigation navigation
            , ILanguageInstance language
            , string screenName
            , IDateTimeFormatProvider dateTimeFormatProvider
            , ITypeMapper mapper
            , ICertificateDataFactory certificateDataFactory
            , BaseVM<IPPMCertificate> parentVm)
            : base(certificate
            , proxy
            , navigation
            , language
            , screenName
            , dateTimeFormatProvider
            , mapper
            , certificateDataFactory
            , parentVm)
        { }

        private decimal? _referencedValue;
        public decimal? ReferencedValue
        {
            get => _referencedValue;
            set
            {
                // Equal values, including null to null, return early so no change notifications
                // fire.
                if (_referencedValue == value)
                    return;

                _referencedValue = value;
                // ResultValue is recomputed on every read from both readings, so it and
                // LimitsResult are announced as changed together with the reading itself.
                RaisePropertyChanged(nameof(ReferencedValue));
                RaisePropertyChanged(nameof(ResultValue));
                RaisePropertyChanged(nameof(LimitsResult));
            }
        }

        /// <summary>
        /// Null when Parameters is null or is not a ReferenceParameters instance.
        /// </summary>
        public string Annotation => (Parameters as ReferenceParameters)?.Annotation;

        /// <summary>
        /// Picks the number format for the result: the two percentage formulas get two decimals
        /// ("F2"), while every other formula and a missing ResultFunc get four ("F4"). The key is
        /// upper-cased, so matching ignores letter case.
        /// </summary>
        private string GetResultValueFormat()
        {
            string resultFunc = ResultFunc?.ToUpperInvariant();

            switch (resultFunc)
            {
                case "(REF-VAL)/46.0483*100":
                case "(REF-VAL)/VAL*100":
                    return "F2";

                default:
                    return "F4";
            }
        }

        #region Model-VM Mapping

        /// <summary>
        /// Maps this view model onto a fresh CalibrationInfoReference from the factory, then sets
        /// display formats on the value objects the mapper filled; values left null are skipped.
        /// </summary>
        public override PRIRONOR.Certificates.PPM.Models.CalibrationInfo.CalibrationInfo ToModel()
        {
            var info = _mapper.Map<CalibrationInfoReferenceVM
                , CalibrationInfoReference>(this
                , _certificateDataFactory.CreateCalibrationInfoReference());

            if (info.CalibrationValue != null)
                info.CalibrationValue.Format = "F4";

            if (info.ReferencedValue != null)
                info.ReferencedValue.Format = "F4";

            // Unlike the two readings, the result's format depends on the formula in use, as
            // chosen by GetResultValueFormat.
            if (info.ResultValue != null)
                info.ResultValue.Format = GetResultValueFormat();

            return info;
        }

        #endregion

        #region Calculations

        /// <summary>
        /// Evaluates the formula named by ResultFunc; any formula that lacks a reading it needs
        /// yields null, and unknown keys fall back to CalibrationInfoVM, which handles "VAL".
        /// </summary>
        protected override decimal? CalculateResult()
        {
            const int multiplier = 100; // prozents

            var resultFunc = ResultFunc?.ToUpperInvariant();

            switch (resultFunc)
            {
                case "VAL-REF":
                    if (!CalibrationValue.HasValue || !ReferencedValue.HasValue)
                        return null;

                    // Example: value 10.5 and reference 10.0 give 0.5.
                    return CalibrationValue.GetValueOrDefault() - ReferencedValue.GetValueOrDefault();

                case "REF-VAL":
                    if (!ReferencedValue.HasValue || !CalibrationValue.HasValue)
                        return null;

                    return ReferencedValue.GetValueOrDefault() - CalibrationValue.GetValueOrDefault();

                case "(REF-VAL)/46.0483*100": // nur für TOC
                    if (!ReferencedValue.HasValue || !CalibrationValue.HasValue)
                        return null;

                    // Example: reference 50 and value 45.39517 give 4.60483 / 46.0483 = 0.1, times
                    // 100 = 10.
                    var tocStandard = (ReferencedValue.GetValueOrDefault() -
                                       CalibrationValue.GetValueOrDefault()) / 46.0483m;
                    return tocStandard * multiplier;

                case "VAL/REF*60": // nur für PH-High
                    // A reference of 0 returns 0 before the division, which avoids dividing by
                    // zero; this happens even while the calibration value is still empty.
                    if (ReferencedValue.GetValueOrDefault() == 0
                        && ReferencedValue.HasValue)
                        return 0;

                    if (!CalibrationValue.HasValue || !ReferencedValue.HasValue)
                        return null;

                    // Example: value 1 and reference 2 give 0.5 * 60 = 30.
                    return CalibrationValue.GetValueOrDefault() / ReferencedValue.GetValueOrDefault() * 60;

                case "(REF-VAL)/VAL*100": // nur für TOC
                    // A calibration value of 0 returns 0 instead of dividing by it, whatever the
                    // reference is.
                    if (CalibrationValue.GetValueOrDefault() == 0
                        && CalibrationValue.HasValue)
                        return 0;

                    if (!ReferencedValue.HasValue || !CalibrationValue.HasValue)
                        return null;

                    var somePartA = ReferencedValue.GetValueOrDefault() - CalibrationValue.GetValueOrDefault();

                    // Example: reference 11 and value 10 give 1 / 10 * 100 = 10, shown with two
                    // decimals by GetResultValueFormat.
                    var somePartB = somePartA / CalibrationValue;
                    return somePartB * multiplier;
            }

            // Reached for every other key, including a null ResultFunc.
            return base.CalculateResult();
        }

        #endregion

        #region Pass/Fail

        /// <summary>
        /// Grades ResultValue as Ok or Fail by the range named in PassFunc. The bounds are
        /// inclusive and, apart from the 75 range, use the almost-equal helpers. Unknown keys go to
        /// CalibrationInfoVM's ranges.
        /// </summary>
        protected override IndicationResult? CalculatePass()
        {
            // No verdict while a formula is configured but the result is still missing, which
            // keeps an empty step from being marked Fail.
            if (ResultValue == null
                && !string.IsNullOrWhiteSpace(ResultFunc))
                return null;

            // Upper-casing makes keys match regardless of letter case; a null PassFunc stays null
            // and reaches the default branch.
            string funcStr = PassFunc?.ToUpperInvariant();

            switch (funcStr)
            {
                case "FROM_-200_TO_200":
                    return ResultValue.GreaterThanOrAlmostEqual(-200)
                           && ResultValue.LessThanOrAlmostEqual(200)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_-75_TO_75":
                    // This is the only range tested with plain comparisons instead of the
                    // almost-equal helpers, so values just outside 75 count as Fail.
                    return ResultValue >= -75
                           && ResultValue <= 75
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_-50_TO_50":
                    return ResultValue.GreaterThanOrAlmostEqual(-50)
                           && ResultValue.LessThanOrAlmostEqual(50)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_-25_TO_25": //CO2: ±25 mg/l
                    return ResultValue.GreaterThanOrAlmostEqual(-25)
                           && ResultValue.LessThanOrAlmostEqual(25)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_75_TO_125": //Cond: 100 µS/cm ±25 %
                    return ResultValue.GreaterThanOrAlmostEqual(75)
                           && ResultValue.LessThanOrAlmostEqual(125)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_23.5_TO_26.5":
                    // With a formula set, only the result is checked; the guard at the top has
                    // already returned null if that result is missing.
                    if (!string.IsNullOrWhiteSpace(ResultFunc))
                        return ResultValue.GreaterThanOrAlmostEqual(23.5m)
                               && ResultValue.LessThanOrAlmostEqual(26.5m)
                            ? IndicationResult.Ok
                            : IndicationResult.Fail;

                    // Without a formula, both raw readings must be present and each must lie
                    // within 23.5 to 26.5 on its own; for example, value 24 with reference 27
                    // gives Fail.
                    if (!CalibrationValue.HasValue || !ReferencedValue.HasValue)
                        return null;

                    return CalibrationValue.GreaterThanOrAlmostEqual(23.5m)
                           && CalibrationValue.LessThanOrAlmostEqual(26.5m)
                           && ReferencedValue.GreaterThanOrAlmostEqual(23.5m)
                           && ReferencedValue.LessThanOrAlmostEqual(26.5m)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_18.5_TO_21.5":
                    return ResultValue.GreaterThanOrAlmostEqual(18.5m)
                           && ResultValue.LessThanOrAlmostEqual(21.5m)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_8_TO_9":
                    return ResultValue.GreaterThanOrAlmostEqual(8)
                           && ResultValue.LessThanOrAlmostEqual(9)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_-0.5_TO_0.5":
                    // Example: a result of 0.4 gives Ok and -0.6 gives Fail.
                    return ResultValue.GreaterThanOrAlmostEqual(-0.5m)
                           && ResultValue.LessThanOrAlmostEqual(0.5m)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_-1.0_TO_1.0":
                    return ResultValue.GreaterThanOrAlmostEqual(-1.0m)
                           && ResultValue.LessThanOrAlmostEqual(1.0m)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_-2_TO_2":
                    return ResultValue.GreaterThanOrAlmostEqual(-2.0m)
                           && ResultValue.LessThanOrAlmostEqual(2.0m)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_-5_TO_5":
                    return ResultValue.GreaterThanOrAlmostEqual(-5.0m)
                           && ResultValue.LessThanOrAlmostEqual(5.0m)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                default:
                    // CalibrationInfoVM.CalculatePass returns null when there is no result and
                    // otherwise checks its own ranges.
                    return base.CalculatePass();
            }
        }

        #endregion
    }

    /// <summary>
    /// Requires both readings whenever the step is active and its section and name meet none of the
    /// loose screen part conditions.
    /// </summary>
    public class CalibrationInfoReferenceVMValidator : MiraCalBaseValidator<CalibrationInfoReferenceVM>
    {
        #region Loose screen parts

        //some parts of CalibrationInfo used by different screens will have ned different validation for those screens only
        private static readonly SectionCondition[] LooseScreenParts = new[]
        {
            new SectionCondition("FlowSensorVerification", new[] { "*" })
            , new SectionCondition("TemperatureCalibrationVerification", new[] { "*" })
            , new SectionCondition("ConductivityVerification", new[] { "*" })
            , new SectionCondition("TOCVerification", new[] { "*" })
        };

        #endregion

        //some parts of CalibrationInfo used by different screens will have ned different validation for those screens only
        private static bool LooseScreenPartValidation(CalibrationInfoReferenceVM x)
            => x.IsActive
               && !LooseScreenParts.Any(p => p.IsConditionMet(x.Section, x.Name));

        public CalibrationInfoReferenceVMValidator()
        {
            // Messages are key strings built from a prefix and the step name; for example, a step
            // named "Temp1" with no calibration value gets "RuleReq_Value_Temp1".
            RuleFor(x => x.CalibrationValue)
                .NotEmpty()
                .When(LooseScreenPartValidation)
                .WithMessage(vm => "RuleReq_Value_" + vm.Name);

            // Uses the same condition as the calibration value rule, so on a loose screen part or
            // an inactive step neither reading is required.
            RuleFor(x => x.ReferencedValue)
                .NotEmpty()
                .When(LooseScreenPartValidation)
                .WithMessage(vm => "RuleReq_ReferenceValue_" + vm.Name);
        }
    }
}
