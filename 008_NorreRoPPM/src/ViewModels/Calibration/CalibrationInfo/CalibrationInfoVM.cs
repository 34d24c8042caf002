/*
 * Holds one calibration step with a single entered value. That value feeds ResultValue through
 * CalculateResult, whose "VAL" formula returns it unchanged, and CalculatePass grades the result
 * against ranges named by PassFunc. CalculateIsActive decides from the certificate's system
 * definition whether TOC-dependent steps apply. Each switch falls back to CalibrationInfoBaseVM
 * for keys it does not know. CalibrationInfoReferenceVM in turn falls back to this class, so these
 * formulas and ranges serve both.
 */
using System;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Helpers;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;

namespace NorreRo.PPM.ViewModels.Calibration.CalibrationInfo
{
    using CalibrationInfo = PRIRONOR.Certificates.PPM.Models.CalibrationInfo.CalibrationInfo;

    public class CalibrationInfoVM : CalibrationInfoBaseVM
    {
        public CalibrationInfoVM(IPPMCertificate certificate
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

        private decimal? _calibrationValue;
        public decimal? CalibrationValue
        {
            get => _calibrationValue;
            set
            {
                // Equal values, including null to null, return early and avoid redundant
                // notifications.
                if (_calibrationValue == value)
                    return;

                _calibrationValue = value;
                RaisePropertyChanged(nameof(CalibrationValue));
                // ResultValue and LimitsResult are derived from this value, so they are announced
                // as changed together with it.
                RaisePropertyChanged(nameof(ResultValue));
                RaisePropertyChanged(nameof(LimitsResult));
            }
        }

        /// <summary>
        /// Not cached: each read reruns CalculateResult, which is why the input setters raise a
        /// change notification for it.
        /// </summary>
        public decimal? ResultValue => CalculateResult();

        #region Model-VM Mapping

        /// <summary>
        /// Fills a fresh model from the factory through the mapper, then formats the calibration
        /// value with four decimals when the mapper set one.
        /// </summary>
        public override PRIRONOR.Certificates.PPM.Models.CalibrationInfo.CalibrationInfo ToModel()
        {
            var info = _mapper.Map<CalibrationInfoVM
                , PRIRONOR.Certificates.PPM.Models.CalibrationInfo.CalibrationInfo>(this
                , _certificateDataFactory.CreateCalibrationInfo());

            if (info.CalibrationValue != null)
                info.CalibrationValue.Format = "F4";

            return info;
        }

        #endregion

        #region Calculations

        /// <summary>
        /// Only "VAL" is handled here, in any letter case; it returns the entered value as it is,
        /// null included. Other keys and a null ResultFunc go to the base class.
        /// </summary>
        protected override decimal? CalculateResult()
        {
            var resultFunc = ResultFunc?.ToUpperInvariant();

            switch (resultFunc)
            {
                case "VAL":
                    return CalibrationValue;

                default:
                    return base.CalculateResult();
            }
        }

        #endregion

        #region Pass/Fail

        protected override IndicationResult? CalculatePass()
        {
            // With no result there is no verdict, so an unfilled step is neither Ok nor Fail.
            if (!ResultValue.HasValue)
                return null;

            var funcStr = PassFunc?.ToUpperInvariant();

            switch (funcStr)
            {
                case "FROM_52_TO_62":
                    return ResultValue.GreaterThanOrAlmostEqual(52)
                           && ResultValue.LessThanOrAlmostEqual(62)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_25_TO_85":
                    return ResultValue.GreaterThanOrAlmostEqual(25)
                           && ResultValue.LessThanOrAlmostEqual(85)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                // One-sided check: results from 55 upward pass, so 54 fails and 60 passes.
                case "GREATER_55":
                    return ResultValue.GreaterThanOrAlmostEqual(55)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_-15_TO_15":
                    return ResultValue.GreaterThanOrAlmostEqual(-15)
                           && ResultValue.LessThanOrAlmostEqual(15)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_225_TO_275": // 250 ± 10 %
                    return ResultValue.GreaterThanOrAlmostEqual(225)
                           && ResultValue.LessThanOrAlmostEqual(275)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_470_TO_530":
                    return ResultValue.GreaterThanOrAlmostEqual(470)
                           && ResultValue.LessThanOrAlmostEqual(530)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                case "FROM_0.160_TO_0.290":
                    // Example: 0.2 passes and 0.3 fails.
                    return ResultValue.GreaterThanOrAlmostEqual(0.160M)
                           && ResultValue.LessThanOrAlmostEqual(0.290M)
                        ? IndicationResult.Ok
                        : IndicationResult.Fail;

                default:
                    // Unknown keys and a null PassFunc are graded by the base class.
                    return base.CalculatePass();
            }
        }

        #endregion
      
        #region Is active
        
        /// <summary>
        /// Decides whether the step applies from the IsActiveFunc expression; a null expression and
        /// any expression not listed here go to the base class.
        /// </summary>
        protected override bool? CalculateIsActive()
        {
            if (IsActiveFunc == null)
                return base.CalculateIsActive();

            // Each expression must match as a whole string, ignoring letter case.
            if (IsActiveFunc.Equals("SystemDefinition.Information.TOC.Value=500ppb", StringComparison.OrdinalIgnoreCase))
            {
                // True when any TOC information entry is named 500ppb. The null-conditional chain
                // yields null when the certificate, its system definition or its information list
                // is missing, so the answer is unknown rather than false.
                var tocValue = CurrentCertificate?.SystemDefinition?.Information?
                    .OfType<SystemPartInfoTOC>()
                    .Any(x=> string.Equals(x.Name, "500ppb", StringComparison.OrdinalIgnoreCase));

                return tocValue;
            }

            if (IsActiveFunc.Equals("SystemDefinition.Information.TOCSelect.Value=750ppb", StringComparison.OrdinalIgnoreCase))
            {
                // Follows the same pattern for the TOC selection entries, matching their Value
                // against 750ppb.
                var tocSelectValue = CurrentCertificate?.SystemDefinition?.Information?
                    .OfType<SystemPartInfoTOCSelect>()
                    .Any(x=> string.Equals(x.Value, "750ppb", StringComparison.OrdinalIgnoreCase));

                return tocSelectValue;
            }

            if (IsActiveFunc.Equals("SystemDefinition.Information.TOCSelect.Value=2000ppb", StringComparison.OrdinalIgnoreCase))
            {
                // Same check as the 750ppb case, matching 2000ppb.
                var tocSelectValue = CurrentCertificate?.SystemDefinition?.Information?
                    .OfType<SystemPartInfoTOCSelect>()
                    .Any(x=> string.Equals(x.Value, "2000ppb", StringComparison.OrdinalIgnoreCase));

                return tocSelectValue;
            }
            // Any other expression is evaluated by the base class.
            return base.CalculateIsActive();
        }

        #endregion
    }
}
