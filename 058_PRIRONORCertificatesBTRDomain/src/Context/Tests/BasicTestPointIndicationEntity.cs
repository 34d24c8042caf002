/*
 * Models one basic-test reading as an indication entity that keeps the value it started with, so a
 * later edit can be undone. An internal factory builds it from a bare numeric value, while the
 * public factory passes a candidate through ValidationStateBuilder's Check and Map chain. SetValue
 * stores a new value through the base class and then confirms the reading, stamping it with the
 * time provider's current UTC time. The precision methods only forward to the base class's
 * range-precision operations.
 */
namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests
{
    #region Usings

    using System;

    using CSharpFunctionalExtensions;

    using MediatR;

    using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.DDD.Core.Infrastructure;
    using PRIRONOR.Certificates.Shared.Domain.Common;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Types;

    #endregion
    public class BasicTestPointIndicationEntity : IndicationEntity<TestReadingId>
    {
        #region Fields

        /// <summary>
        /// Read only by Confirm, to stamp the confirmation time.
        /// </summary>
        private readonly IMachineTimeProvider _timeProvider;

        #endregion

        #region Props
        public RangedNumeric InitialValue { get; }

        /// <summary>
        /// Only Confirm changes this, and it only ever sets it to true; nothing here resets it.
        /// </summary>
        public bool Confirmed { get; private set; }

        /// <summary>
        /// Stays at DateTime.MinValue until Confirm is first called.
        /// </summary>
        public DateTime Timestamp { get; private set; } = DateTime.MinValue;

        #endregion
        #region Ctor

        private BasicTestPointIndicationEntity(TestReadingId id,
                                        decimal? value,
                                        IDeviceInfoProvider deviceInfo,
                                        IRoundingService roundingService,
                                        IMachineTimeProvider timeProvider)
            : base(id,
                   value,
                   deviceInfo,
                   roundingService,
                   "BASICTEST-Indications")
        {
            // The base constructor has already run by this point, so this copies the Value the
            // base class stored rather than the raw argument.
            InitialValue = this.Value;
            this._timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
        }

        private BasicTestPointIndicationEntity(TestReadingId id,
                                               RangedNumeric? initialValue,
                                                decimal? value,
                                                WeighingRangeId rangeId,
                                                IDeviceInfoProvider deviceInfo,
                                                IRoundingService roundingService,
                                                IMachineTimeProvider timeProvider)
            : base(id,
                   value,
                   rangeId,
                   deviceInfo,
                   roundingService,
                   "BASICTEST-Indications")
        {
            // With no initial value given, falls back to the current Value, which matches the
            // other constructor.
            InitialValue = initialValue ?? Value;
            this._timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
        }

        internal static BasicTestPointIndicationEntity Create(TestReadingId id,
                                                              Numeric? value,
                                                              IDeviceInfoProvider deviceInfo,
                                                              IRoundingService roundingService,
                                                              IMachineTimeProvider timeProvider) =>
            new BasicTestPointIndicationEntity(id, value ?? null, deviceInfo, roundingService, timeProvider);

        public static Result<BasicTestPointIndicationEntity, IValidationState> Create(BasicTestPointIndicationCandidate candidate,
                                                                                      IDeviceInfoProvider deviceInfo,
                                                                                      IRoundingService roundingService,
                                                                                      IMachineTimeProvider timeProvider)
        {
            if (candidate == null)
            {
                // A null candidate is treated as a caller error and thrown, not returned as a
                // failed Result.
                throw new ArgumentNullException(nameof(candidate));
            }

            // Map builds the entity only if Validate succeeds. The range id comes from the
            // candidate's Value and is null when that Value is null.
            return ValidationStateBuilder.Pure(candidate)
                     .Check(x => Validate(x, deviceInfo))
                     .Map(i => new BasicTestPointIndicationEntity(candidate.ReadingId,
                                                                  candidate.InitialValue,
                                                                  candidate.Value,
                                                                  candidate.Value?.RangeId,
                                                                  deviceInfo,
                                                                  roundingService,
                                                                  timeProvider));
        }

        internal static Result<Unit, IValidationState> Validate(BasicTestPointIndicationCandidate candidate,
                                                                IDeviceInfoProvider deviceInfo)
        {
            if (candidate == null)
            {
                throw new ArgumentNullException(nameof(candidate));
            }

            if (deviceInfo == null)
            {
                throw new ArgumentNullException(nameof(deviceInfo));
            }

            // Beyond the null checks there is no content rule, so any non-null candidate with a
            // non-null device info passes.
            return ValidationStateBuilder.Pure();
        }
        #endregion

        #region Methods

        internal Result<Unit, IValidationState> SetValue(BasicTestPointIndicationCandidate candidate)
        {
            // Bind runs Confirm only when InternalSetValue succeeds. A failed set leaves Confirmed
            // and Timestamp unchanged and returns the base class's failure.
            return InternalSetValue(candidate.Value)
                  .Bind(_ => Confirm());
        }

        internal Result<Unit, IValidationState> ChangePrecision(WeighingRangeId precisionProvider) =>
            InternalChangePrecision(precisionProvider);
            

        internal bool CanUseNextRangePrecision() =>
            InternalCanUseNextRangePrecision();

        internal Result<Unit, IValidationState> UseNextRangePrecision() =>
            InternalUseNextRangePrecision();

        internal bool CanUsePreviousRangePrecision() =>
            InternalCanUsePreviousRangePrecision();

        internal Result<Unit, IValidationState> UsePreviousRangePrecision() =>
            InternalUsePreviousRangePrecision();

        internal Result<Unit, IValidationState> Confirm()
        {
            Confirmed = true;
            // Each call overwrites the time, so Timestamp holds the most recent confirmation
            // rather than the first.
            Timestamp = _timeProvider.GetCurrentUtcDateTime();
            return ValidationStateBuilder.Pure();
        }

        internal Result<Unit, IValidationState> RevertValue()
        {
            // Only Value is restored; Confirmed and Timestamp keep what they were, so a reverted
            // reading can still show as confirmed.
            Value = InitialValue;
            return ValidationStateBuilder.Pure();
        }

        #endregion
    }
}
