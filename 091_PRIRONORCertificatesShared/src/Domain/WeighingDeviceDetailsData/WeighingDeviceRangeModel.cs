/*
 * Describes one weighing range: its number, capacity and readability, plus an optional
 * verification value. Each value is checked to be positive, and verification must stay below
 * capacity. Verification is the only value that can change after construction, through
 * ChangeVerificationValue, which refuses once the range is locked and lets VerificationChanging
 * handlers cancel the change. The caller decides whether the range starts editable; Lock ends
 * editing and raises Locked.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData
{
    public class WeighingDeviceRangeModel : IEditable, ILockable
    {
        public WeighingRangeId RangeId { get; }
        public Numeric Capacity { get; }
        public Numeric Readability { get; }
        public Numeric? Verification { get; private set; }

        public WeighingDeviceRangeModel(WeighingRangeId rangeId, Numeric capacity, Numeric readability, Numeric? verification, bool editable)
        {
            // Assigned first because the validation messages below read RangeId.RangeNo.
            RangeId = rangeId;
            Capacity = capacity.RequireArgument(nameof(capacity)).Must(n => n.OriginalValue > 0, $"Capacity of range {RangeId.RangeNo} must be higher than 0");
            Readability = readability.RequireArgument(nameof(readability)).Must(n => n.OriginalValue > 0, $"Readability of range {RangeId.RangeNo} must be higher than 0");

            // A null verification is allowed and leaves the property null; readability is never
            // compared with capacity.
            if (verification != null)
                Verification = verification.Value.RequireArgument(nameof(verification)).Must(n => n.OriginalValue > 0, $"Verification of range {RangeId.RangeNo} must be higher than 0")
                                    .Must(n => n.OriginalValue < Capacity.OriginalValue, $"Verification (e) value must be less than capacity");

            CanEdit = editable;
        }

        public void ChangeVerificationValue(Numeric? eValue)
        {
            if (!CanEdit) throw new DomainModelException($"Verification (e) value in range {RangeId.RangeNo} cannot be modified");

            // Null skips the checks so the value can be cleared. A non-null value must meet the
            // constructor's rules: with capacity 15, 0.5 passes and 15 fails.
            if(eValue != null)
                eValue.Value.RequireArgument(nameof(eValue))
                    .Must(n => n.OriginalValue > 0, $"Verification of range {RangeId.RangeNo} must be higher than 0")
                    .Must(n => n.OriginalValue < Capacity.OriginalValue, $"Verification (e) value must be less than capacity");

            var args = eValue.CreateChangingEventArgs();
            VerificationChanging?.Invoke(this, args);
            if (!args.Cancel)
            {
                Verification = eValue;
                VerificationChanged?.Invoke(this, Verification.CreateChangedEventArgs());
            }
        }

        public void Lock()
        {
            CanEdit = false;
            Locked?.Invoke(this, EventArgs.Empty);
        }

        public bool CanEdit { get; private set; }
        public event EventHandler Locked;
        public event EventHandler<ValueChangingEventArgs<Numeric?>> VerificationChanging;
        public event EventHandler<ValueChangedEventArgs<Numeric?>> VerificationChanged;
    }
}
