/*
 * Holds a device display-mode setting with its high-resolution options, built from a candidate and
 * checked against the finest value passed in. Create and Update both validate through
 * CertificateDevice.ValidateHighResolution and then build a DeviceDisplayMode, and both stop at
 * the first failure. Update also sets HasChanged by comparing the new values with a baseline
 * snapshot, which SetOrginalValues refreshes.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects
{
    public class NAWIControlInstrumentSetupDisplayMode : ValueObject
    {
        public DeviceDisplayMode DisplayMode { get; private set; }
        public bool UseHighResolutionByRange { get; private set; }
        public decimal? HighResolution { get; private set; }
        public bool HasChanged { get; private set; }

        /// <summary>
        /// Baseline snapshot that IsChanged compares against, set by the constructor and by
        /// SetOrginalValues, not by Update.
        /// </summary>
        private DeviceDisplayMode _orginalDisplayMode;
        private bool _orginalUseHighResolutionByRange;
        private decimal? _orginalHighResolution;

        private NAWIControlInstrumentSetupDisplayMode() { }
        private NAWIControlInstrumentSetupDisplayMode(
            NAWIControlInstrumentSetupDisplayModeCandidate candidate,
            DeviceDisplayMode displayMode
        )
        {
            DisplayMode = _orginalDisplayMode = displayMode;
            UseHighResolutionByRange = _orginalUseHighResolutionByRange = candidate.UseHighResolutionByRange;
            HighResolution = _orginalHighResolution = candidate.HighResolution;
        }

        /// <summary>
        /// If validation fails, DeviceDisplayMode.Create is never called; if either step fails, no
        /// object is built and the failed state is returned.
        /// </summary>
        public static Result<NAWIControlInstrumentSetupDisplayMode, IValidationState> Create(
            NAWIControlInstrumentSetupDisplayModeCandidate candidate, decimal? finestNAWIDValue
            ) => Validate(candidate, finestNAWIDValue)
                .Bind(_ => DeviceDisplayMode.Create(candidate.DisplayMode))
                .Map(mode => new NAWIControlInstrumentSetupDisplayMode(candidate, mode));

        public static Result<Unit, IValidationState> Validate(
            NAWIControlInstrumentSetupDisplayModeCandidate candidate,
            decimal? finestNAWIDValue
        ) => ValidateSelf(candidate, finestNAWIDValue);

        /// <summary>
        /// A null candidate throws instead of returning a failed result, so callers only get
        /// validation failures for high-resolution rules.
        /// </summary>
        private static Result<Unit, IValidationState> ValidateSelf(
            NAWIControlInstrumentSetupDisplayModeCandidate candidate,
            decimal? finestNAWIDValue
            ) => Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Combine(CertificateDevice.ValidateHighResolution(
                    candidate.HighResolution, finestNAWIDValue, candidate.DisplayMode, candidate.UseHighResolutionByRange),
                    Ignore)
                .AsUnit();

        /// <summary>
        /// On failure nothing changes, HasChanged included. HasChanged is computed before the new
        /// values are applied and compares against the baseline, not the current values, so setting
        /// values back to the baseline clears it again.
        /// </summary>
        internal Result<Unit, IValidationState> Update(NAWIControlInstrumentSetupDisplayModeCandidate candidate, decimal? finestNAWIDValue
            ) => ValidateSelf(candidate, finestNAWIDValue)
                .Bind(_ => DeviceDisplayMode.Create(candidate.DisplayMode))
                .Tap(displayMode => HasChanged = IsChanged(displayMode, candidate.UseHighResolutionByRange, candidate.HighResolution))
                .Tap(mode => {
                    DisplayMode = mode;
                    UseHighResolutionByRange = candidate.UseHighResolutionByRange;
                    HighResolution = candidate.HighResolution;
                })
                .AsUnit();

        /// <summary>
        /// Only the three current values count, so two instances with different baselines or
        /// HasChanged flags still compare equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return DisplayMode;
            yield return UseHighResolutionByRange;
            yield return HighResolution;
        }

        /// <summary>
        /// True if any of the three values differs from the baseline. For example, the same mode
        /// and flag with HighResolution 0.1 against a null baseline gives true.
        /// </summary>
        private bool IsChanged(DeviceDisplayMode displayMode, bool useHighResolutionByRange, decimal? highResolution) =>
            !(displayMode.Equals(_orginalDisplayMode) && useHighResolutionByRange.Equals(_orginalUseHighResolutionByRange)) || !highResolution.Equals(_orginalHighResolution);

        /// <summary>
        /// Makes the current values the new baseline; it leaves HasChanged as it is until the next
        /// Update.
        /// </summary>
        internal void SetOrginalValues()
        {
            _orginalDisplayMode = DisplayMode;
            _orginalUseHighResolutionByRange = UseHighResolutionByRange;
            _orginalHighResolution = HighResolution;
        }
    }
}
