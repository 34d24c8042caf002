/*
 * Holds a measured indication whose value is always rounded to the precision of one of the
 * device's weighing ranges. Every value or range change runs through UseRangePrecision into
 * PreviewValue, which picks a range, checks it against the device's range list and asks the
 * rounding service to round under RoundingRule, stamping the chosen range on the result. A private
 * flag decides whether the range follows the value or stays pinned to a chosen range. The
 * range-taking constructor or an explicit precision change turns the flag on, and nothing in this
 * class turns it off again.
 */
using System;
using System.Linq;
using MediatR;
using JetBrains.Annotations;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests
{
    public abstract class IndicationEntity<TId>
        : Entity<TId> where TId : IComparable<TId>
    {
        /// <summary>
        ///   Use custom indication precision over shared precision ranges
        /// </summary>
        private bool _customPrecision = false;

        /// <summary>
        /// Supplies the range lookups (for a value, next and previous), the device id and the full
        /// range list that PreviewValue checks a range against.
        /// </summary>
        [NotNull] protected IDeviceInfoProvider DeviceInfo { get; }
        [NotNull] protected IRoundingService RoundingService { get; }
        /// <summary>
        ///   Rounding rule code
        /// </summary>
        [NotNull] public string RoundingRule { get; }

        /// <summary>
        ///   Indication value
        /// </summary>
        [NotNull]
        public RangedNumeric Value { get; protected set; }

        /// <summary>
        /// Precision 3 gives 10^-3 = 0.001; the power is computed as a double and then cast to
        /// decimal.
        /// </summary>
        public decimal Readability => (decimal)Math.Pow(10, -Value.Precision);

        private IndicationEntity(
            TId id, IDeviceInfoProvider deviceInfo,
            IRoundingService roundingService, string roundingRule
        )
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            DeviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
            RoundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            RoundingRule = roundingRule;
        }

        /// <remarks>
        ///   Set nullable decimal to the equivalent type with <see cref="Value"/> = decimal.Zero
        /// </remarks> 
        protected IndicationEntity(TId id, decimal? value, IDeviceInfoProvider deviceInfo,
                                IRoundingService roundingService, string roundingRule)
            : this(id, deviceInfo, roundingService, roundingRule)
        {
            // A null value becomes an empty zero, rounded in whatever range zero falls into.
            UseValueRangePrecision(NumericFromDecimal(value));
        }

        protected IndicationEntity(TId id, decimal? value, WeighingRangeId rangeId, IDeviceInfoProvider deviceInfo,
                                IRoundingService roundingService, string roundingRule)
            : this(id, deviceInfo, roundingService, roundingRule)
        {
            // If the value falls into range A but rangeId names range B, the flag becomes true and
            // later value updates stay in B; if both match, the range keeps following the value.
            _customPrecision = DeviceInfo.GetRangeForValueIfExists(NumericFromDecimal(value))?.RangeId != rangeId;
            UseRangePrecision(NumericFromDecimal(value), rangeId);
        }

        /// <summary>
        /// The two conditions are opposite, so exactly one tap runs: either the range follows the
        /// new value, or the range already on Value is kept.
        /// </summary>
        protected virtual Result<Unit, IValidationState> InternalSetValue(decimal value)
        {
            return ValidationStateBuilder.Pure(NumericFromDecimal(value))
                .TapIf(!_customPrecision, UseValueRangePrecision)
                .TapIf(_customPrecision, x => UseRangePrecision(x, Value.RangeId))
                .AsUnit();
        }

        /// <summary>
        /// Same path as the decimal overload; a null input is stored as an empty zero.
        /// </summary>
        protected virtual Result<Unit, IValidationState> InternalSetValue(RangedNumeric? value)
        {
            return ValidationStateBuilder.Pure(NumericFromDecimal(value))
                .TapIf(!_customPrecision, UseValueRangePrecision)
                .TapIf(_customPrecision, x => UseRangePrecision(x, Value.RangeId))
                .AsUnit();
        }

        protected Result<Unit, IValidationState> InternalChangePrecision(WeighingRangeId precisionProvider)
        {
            // Asking for the current range changes nothing and leaves the flag as it is; any other
            // range pins precision from then on and re-rounds the existing Value.
            return ValidationStateBuilder.Pure(precisionProvider)
                .TapIf(rangeId => rangeId != Value.RangeId, rangeId => {
                    _customPrecision = true;
                    UseRangePrecision(Value, rangeId);
                })
                .AsUnit();
        }

        protected bool InternalCanUseNextRangePrecision() => DeviceInfo.GetNextRangeIfExists(Value.RangeId) is not null;
        /// <summary>
        /// With no next range this returns ValidationStateBuilder.Zero and leaves Value untouched;
        /// otherwise the lookup runs a second time to get the range id.
        /// </summary>
        protected Result<Unit, IValidationState> InternalUseNextRangePrecision()
         => ValidationStateBuilder.Pure(InternalCanUseNextRangePrecision())
                        .Bind(x => !x ? ValidationStateBuilder.Zero<Unit>() : InternalChangePrecision(DeviceInfo.GetNextRangeIfExists(Value.RangeId).RangeId));

        protected bool InternalCanUsePreviousRangePrecision() => DeviceInfo.GetPreviousRangeIfExists(Value.RangeId) is not null;
        /// <summary>
        /// Mirror of the next-range step, walking toward the previous range.
        /// </summary>
        protected Result<Unit, IValidationState> InternalUsePreviousRangePrecision()
            => ValidationStateBuilder.Pure(InternalCanUsePreviousRangePrecision())
                     .Bind(x => !x ? ValidationStateBuilder.Zero<Unit>() : InternalChangePrecision(DeviceInfo.GetPreviousRangeIfExists(Value.RangeId).RangeId));

        private void UseValueRangePrecision(RangedNumeric value)
        {
            // A value above every capacity is read in the coarsest range (the device info's answer).
            UseRangePrecision(value, DeviceInfo.GetRangeForValueIfExists(value).RangeId);
        }

        /// <summary>
        /// Computes the rounded value without storing it, so callers can preview a result;
        /// UseRangePrecision is what commits it.
        /// </summary>
        public RangedNumeric PreviewValue(decimal value, WeighingRangeId rangeId)
        {
            // Unless precision is pinned, the caller's rangeId is ignored and the value's own
            // range is used.
            if (!_customPrecision) rangeId = DeviceInfo.GetRangeForValueIfExists(value).RangeId;
            // A range that is not among the device's ranges is replaced by the range the value
            // falls into, and the preview is retried with it.
            if (DeviceInfo.GetDeviceInfo(default).GetAwaiter().GetResult().Ranges.All(r => r.RangeId != rangeId))
                return PreviewValue(value, DeviceInfo.GetRangeForValueIfExists(value).RangeId);
            else
                return RoundingService.RoundValue(value, (DeviceInfo.GetDeviceId(), rangeId), RoundingRule) with { RangeId = rangeId };
        }

        /// <summary>
        /// Every assignment of Value in this class ends here, and derived entities can override
        /// this step.
        /// </summary>
        protected virtual void UseRangePrecision(RangedNumeric value, WeighingRangeId rangeId)
        {
            Value = PreviewValue(value, rangeId);
        }

        protected static RangedNumeric NumericFromDecimal(decimal? value)
        {
            // For example, null becomes 0 with isEmpty true, and 5 becomes 5 with isEmpty false.
            return RangedNumeric.Create(value ?? decimal.Zero, null, null, null, isEmpty: !value.HasValue);
        }
        protected static RangedNumeric NumericFromDecimal(RangedNumeric? value)
        {
            // A null input becomes an empty zero; a non-null RangedNumeric is returned unchanged.
            if (value is null) return RangedNumeric.Create(decimal.Zero, null, null, null, isEmpty: !value.HasValue);
            else return value ?? default;
        }
    }
}
