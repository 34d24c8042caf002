/*
 * Extension methods that copy number values, ranged numbers, weighing ranges and their Lockable
 * wrappers into WPF view-model properties, and read a property back as a Numeric or RangedNumeric.
 * InitialPopulate overloads write the value through Init. Populate overloads write through
 * SetValue and pass on the caller's change events, which default to none. The
 * NumericViewModelPropertyEx overloads handle only the RangeId, then cast down to the base
 * overload that copies the value, bounds and format. Nullable overloads handle null themselves and
 * pass a present value to the non-nullable overload, and Lockable overloads also set IsReadonly
 * from Locked after the value is written.
 */
using System;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.WPF.MVVM;
using NorreRo.Engine.ViewModels;
using MediatR;

namespace NorreRo.Engine.Extensions
{
    public static class NumberExtensions
    {
        /// <summary>
        /// Returns null when the property itself is null or holds no value, so an empty property
        /// maps to a missing Numeric rather than to zero.
        /// </summary>
        public static Numeric? AsNumeric(this NumericViewModelProperty<decimal> prop) => prop?.Value.HasValue == true ? Numeric.Create(prop.Value) : (Numeric?)null;

        /// <summary>
        /// Packs the property's value, bounds, step sizes and RangeId into a RangedNumeric. An
        /// empty property becomes value 0 with the empty flag set; the RangedNumeric populate
        /// overloads below turn that back into null rather than 0.
        /// </summary>
        public static RangedNumeric AsRangedNumeric(this NumericViewModelPropertyEx<decimal> prop) => RangedNumeric.Create(
            prop?.Value ?? 0M,
            prop.Minimum,
            prop.Maximum,
            prop.Increment,
            prop.Decrement,
            prop?.Value.HasValue != true,
            prop.RangeId);

        /// <summary>
        /// Same packing as the overload above, but no RangeId is passed.
        /// </summary>
        public static RangedNumeric AsRangedNumeric(this NumericViewModelProperty<decimal> prop) => RangedNumeric.Create(
            prop?.Value ?? 0M,
            prop.Minimum,
            prop.Maximum,
            prop.Increment,
            prop.Decrement,
            prop?.Value.HasValue != true);


        /// <summary>
        /// Copies a NumberInfo through Init, the initial-load path, as opposed to Populate below,
        /// which goes through SetValue with change events.
        /// </summary>
        public static void InitialPopulate<T>(this NumericViewModelProperty<T> prop, NumberInfo<T> info)
            where T : struct, IComparable<T>
        {
            // If either side is null, the property is left untouched.
            if (prop == null || info == null)
                return;
            // A missing increment becomes default(T), for example 0 for decimal. Minimum and
            // Maximum are copied unconditionally, unlike the RangedNumeric overloads, which only
            // overwrite bounds that are present.
            prop.Increment = info.Increment ?? default;
            prop.Minimum = info.Minimum;
            prop.Maximum = info.Maximum;
            prop.Init(info.Value);
        }
        /// <summary>
        /// Does the same copy as InitialPopulate above, but the value goes through SetValue so the
        /// caller chooses which change events fire.
        /// </summary>
        public static void Populate<T>(this NumericViewModelProperty<T> prop, NumberInfo<T> info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
            where T : struct, IComparable<T>
        {
            if (prop == null || info == null)
                return;
            prop.Increment = info.Increment ?? default;
            prop.Minimum = info.Minimum;
            prop.Maximum = info.Maximum;
            prop.SetValue(info.Value, eventsToRaise);
        }

        /// <summary>
        /// The Ex overloads add only RangeId handling; the value, bound, step and format work
        /// happens in the matching base overload.
        /// </summary>
        public static void InitialPopulate(this NumericViewModelPropertyEx<decimal> prop, RangedNumeric? info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            // Takes the RangeId from info only when it has one, otherwise keeps the current id.
            // The cast that follows makes the call bind to the NumericViewModelProperty<decimal>
            // overload; without it, extension resolution would prefer this more derived receiver
            // and the method would call itself.
            prop.RangeId = info?.RangeId ?? prop.RangeId;
            ((NumericViewModelProperty<decimal>)prop).InitialPopulate(info);
        }
        /// <summary>
        /// A null info initialises the property with default and no format; a present info goes to
        /// the non-nullable overload.
        /// </summary>
        public static void InitialPopulate(this NumericViewModelProperty<decimal> prop, RangedNumeric? info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            if (info == null)
                prop.Init(default);
            else
                prop.InitialPopulate(info.Value);
            // Runs after either branch: for a present info it assigns the same format the inner
            // overload already set, and for null it leaves an empty string.
            prop.FormatString = info?.Format ?? "";
        }
        public static void InitialPopulate(this NumericViewModelPropertyEx<decimal> prop, RangedNumeric info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.RangeId = info.RangeId ?? prop.RangeId;
            ((NumericViewModelProperty<decimal>)prop).InitialPopulate(info);
        }
        public static void InitialPopulate(this NumericViewModelProperty<decimal> prop, RangedNumeric info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            // Step sizes and bounds are overwritten only when info supplies them, so a
            // RangedNumeric without a Minimum keeps whatever minimum the property already had.
            if (info.IncrementDeltaStep != null)
                prop.Increment = info.IncrementDeltaStep.Value;
            if (info.DecrementDeltaStep != null)
                prop.Decrement = info.DecrementDeltaStep.Value;
            if (info.Minimum != null)
                prop.Minimum = info.Minimum;
            if (info.Maximum != null)
                prop.Maximum = info.Maximum;
            // A null format becomes an empty string instead of leaving the previous format in
            // place.
            prop.FormatString = info.Format ?? "";
            // IsEmpty takes priority over RoundedValue: an empty RangedNumeric initialises the
            // property with null even though it carries a number (0 when built by
            // AsRangedNumeric).
            prop.Init(info.IsEmpty ? null : (decimal?)info.RoundedValue);
        }
        /// <summary>
        /// Follows the same RangeId-then-delegate pattern as the InitialPopulate overloads, passing
        /// eventsToRaise through.
        /// </summary>
        public static void Populate(this NumericViewModelPropertyEx<decimal> prop, RangedNumeric? info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.RangeId = info?.RangeId ?? prop.RangeId;
            ((NumericViewModelProperty<decimal>)prop).Populate(info, eventsToRaise);
        }
        /// <summary>
        /// A null info sets the value to null with the requested events and clears the format;
        /// bounds and steps stay as they were.
        /// </summary>
        public static void Populate(this NumericViewModelProperty<decimal> prop, RangedNumeric? info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            if (info == null)
                prop.SetValue(null, eventsToRaise);
            else
                prop.Populate(info.Value, eventsToRaise);
            prop.FormatString = info?.Format ?? "";
        }
        public static void Populate(this NumericViewModelPropertyEx<decimal> prop, RangedNumeric info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.RangeId = info.RangeId ?? prop.RangeId;
            ((NumericViewModelProperty<decimal>)prop).Populate(info, eventsToRaise);
        }
        public static void Populate(this NumericViewModelProperty<decimal> prop, RangedNumeric info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            if (info.IncrementDeltaStep != null)
                prop.Increment = info.IncrementDeltaStep.Value;
            if (info.DecrementDeltaStep != null)
                prop.Decrement = info.DecrementDeltaStep.Value;
            if (info.Minimum != null)
                prop.Minimum = info.Minimum;
            if (info.Maximum != null)
                prop.Maximum = info.Maximum;
            prop.FormatString = info.Format ?? "";
            // Steps, bounds and format are assigned before SetValue, so any events it raises fire
            // with the new configuration already in place.
            prop.SetValue(info.IsEmpty ? null : (decimal?)info.RoundedValue, eventsToRaise);
        }

        /// <summary>
        /// Numeric has no bounds or steps, so only the format and the rounded value are copied; the
        /// property's existing range settings are kept.
        /// </summary>
        public static void InitialPopulate(this NumericViewModelProperty<decimal> prop, Numeric info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.FormatString = info.Format ?? "";
            prop.Init(info.RoundedValue);
        }
        public static void InitialPopulate(this NumericViewModelProperty<decimal> prop, Numeric? info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            // A null Numeric initialises with default and an empty format.
            if (info == null)
                prop.Init(default);
            else
                prop.InitialPopulate(info.Value);
            prop.FormatString = info?.Format ?? "";
        }
        public static void Populate(this NumericViewModelProperty<decimal> prop, Numeric info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.FormatString = info.Format ?? "";
            // Writes the rounded value, not a raw one, through SetValue with the caller's events.
            prop.SetValue(info.RoundedValue, eventsToRaise);
        }
        public static void Populate(this NumericViewModelProperty<decimal> prop, Numeric? info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            // A null Numeric writes null through SetValue, so change events can still fire for the
            // cleared value.
            if (info == null)
                prop.SetValue(null, eventsToRaise);
            else
                prop.Populate(info.Value, eventsToRaise);
            prop.FormatString = info?.Format ?? "";
        }

        /// <summary>
        /// Lockable overloads write the value first and IsReadonly last, so a locked value is still
        /// written before the property turns read-only. A null wrapped value still applies the
        /// lock.
        /// </summary>
        public static void InitialPopulate(this NumericViewModelProperty<decimal> prop, Lockable<Numeric?> info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            if (info.Value == null)
                prop.Init(default);
            else
                prop.InitialPopulate(info.Value);
            prop.FormatString = info.Value?.Format ?? "";
            prop.IsReadonly = info.Locked;
        }
        public static void InitialPopulate(this NumericViewModelProperty<decimal> prop, Lockable<Numeric> info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.FormatString = info.Value.Format ?? "";
            prop.Init(info.Value.RoundedValue);
            // Read-only state follows Locked both ways: an unlocked info makes a previously
            // read-only property editable again.
            prop.IsReadonly = info.Locked;
        }
        public static void Populate(this NumericViewModelProperty<decimal> prop, Lockable<Numeric?> info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            // Same as the nullable Lockable InitialPopulate, but values go through SetValue with
            // the caller's events.
            if (info.Value == null)
                prop.SetValue(null, eventsToRaise);
            else
                prop.Populate(info.Value, eventsToRaise);
            prop.FormatString = info.Value?.Format ?? "";
            prop.IsReadonly = info.Locked;
        }
        public static void Populate(this NumericViewModelProperty<decimal> prop, Lockable<Numeric> info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.FormatString = info.Value.Format ?? "";
            // Writes the rounded value before the lock, matching the other Lockable overloads.
            prop.SetValue(info.Value.RoundedValue, eventsToRaise);
            prop.IsReadonly = info.Locked;
        }

        /// <summary>
        /// Generic counterparts for any ViewModelProperty&lt;T&gt; pass the value to Init
        /// unchanged, with no rounding or formatting.
        /// </summary>
        public static void InitialPopulate<T>(this ViewModelProperty<T> prop, Lockable<T> info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.Init(info.Value);
            prop.IsReadonly = info.Locked;
        }
        public static void InitialPopulate<T>(this ViewModelProperty<T> prop, T info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.Init(info);
        }
        /// <summary>
        /// Behaves like the Lockable overload, but the value and the lock are given separately.
        /// </summary>
        public static void InitialPopulate<T>(this ViewModelProperty<T> prop, T info, bool locked)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.Init(info);
            prop.IsReadonly = locked;
        }
        /// <summary>
        /// The counterpart of the Lockable Populate: the value with the property's read-only state
        /// as its lock.
        /// </summary>
        public static Lockable<T> ValueAsLockable<T>(this ViewModelProperty<T> prop)
        {
            // Unlike the other helpers here, a null property throws instead of being ignored,
            // since there is no value to return.
            if (prop == null) throw new ArgumentNullException(nameof(prop));
            return new Lockable<T>(prop.Value, prop.IsReadonly);
        }

        public static void Populate<T>(this ViewModelProperty<T> prop, Lockable<T> info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            // SetValue with the caller's events, then the lock from Locked.
            prop.SetValue(info.Value, eventsToRaise);
            prop.IsReadonly = info.Locked;
        }
        /// <summary>
        /// Returns MediatR's Unit so a populate can be used where an expression with a value is
        /// required. Unit.Value is returned even when prop is null and nothing was written.
        /// </summary>
        public static Unit PopulateUnit<T>(this ViewModelProperty<T> prop, Lockable<T> info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop != null)
            {
                prop.SetValue(info.Value, eventsToRaise);
                prop.IsReadonly = info.Locked;
            }
            return Unit.Value;
        }
        public static void Populate<T>(this ViewModelProperty<T> prop, T info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            // Plain value write with no lock change; IsReadonly is left as it was.
            prop.SetValue(info, eventsToRaise);
        }




        /// <summary>
        /// RangeId comes from the wrapped value when present; the base overload then applies value,
        /// format and lock.
        /// </summary>
        public static void InitialPopulate(this NumericViewModelPropertyEx<decimal> prop, Lockable<RangedNumeric?> info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.RangeId = info.Value?.RangeId ?? prop.RangeId;
            ((NumericViewModelProperty<decimal>)prop).InitialPopulate(info);
        }
        public static void InitialPopulate(this NumericViewModelProperty<decimal> prop, Lockable<RangedNumeric?> info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            if (info.Value == null)
                prop.Init(default);
            else
                prop.InitialPopulate(info.Value);
            prop.FormatString = info.Value?.Format ?? "";
            // The lock is applied even when the wrapped value is null and only default was
            // initialised.
            prop.IsReadonly = info.Locked;
        }
        public static void InitialPopulate(this NumericViewModelPropertyEx<decimal> prop, Lockable<RangedNumeric> info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            prop.RangeId = info.Value.RangeId ?? prop.RangeId;
            ((NumericViewModelProperty<decimal>)prop).InitialPopulate(info);
        }
        public static void InitialPopulate(this NumericViewModelProperty<decimal> prop, Lockable<RangedNumeric> info)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            // The same partial-overwrite rule as the unwrapped RangedNumeric overload: absent
            // steps or bounds keep the property's current ones.
            if (info.Value.IncrementDeltaStep != null)
                prop.Increment = info.Value.IncrementDeltaStep.Value;
            if (info.Value.DecrementDeltaStep != null)
                prop.Decrement = info.Value.DecrementDeltaStep.Value;
            if (info.Value.Minimum != null)
                prop.Minimum = info.Value.Minimum;
            if (info.Value.Maximum != null)
                prop.Maximum = info.Value.Maximum;
            prop.FormatString = info.Value.Format ?? "";
            // An empty wrapped value initialises null before the lock is applied.
            prop.Init(info.Value.IsEmpty ? null : (decimal?)info.Value.RoundedValue);
            prop.IsReadonly = info.Locked;
        }
        public static void Populate(this NumericViewModelPropertyEx<decimal> prop, Lockable<RangedNumeric?> info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            // A null wrapped value keeps the current RangeId, then the cast routes to the base
            // overload.
            prop.RangeId = info.Value?.RangeId ?? prop.RangeId;
            ((NumericViewModelProperty<decimal>)prop).Populate(info, eventsToRaise);
        }
        public static void Populate(this NumericViewModelProperty<decimal> prop, Lockable<RangedNumeric?> info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            // A null wrapped value writes null through SetValue but still clears the format and
            // applies Locked.
            if (info.Value == null)
                prop.SetValue(null, eventsToRaise);
            else
                prop.Populate(info.Value, eventsToRaise);
            prop.FormatString = info.Value?.Format ?? "";
            prop.IsReadonly = info.Locked;
        }

        /// <summary>
        /// Applies a weighing range's settings: RangeId, format and both step sizes. Value, bounds
        /// and read-only state are not touched.
        /// </summary>
        public static void Populate(this NumericViewModelPropertyEx<decimal> prop, WeighingRangeDto info)
        {
            if (prop == null || info == null)
                return; // No property || no value; Quick, Fast & Efficient
            prop.RangeId = info.RangeId;
            prop.FormatString = info.DValue.Format;
            // DValue is converted explicitly to decimal, and the chained assignment gives
            // Increment and Decrement the same step; a DValue converting to 0.5 makes each step
            // 0.5.
            prop.Increment = prop.Decrement = (decimal)info.DValue;
        }
        public static void Populate(this NumericViewModelPropertyEx<decimal> prop, Lockable<WeighingRangeDto> info)
        {
            // Locked is not applied; only the wrapped range is forwarded, and the inner overload
            // handles a null prop or range.
            prop.Populate(info.Value);
        }
        public static void Populate(this NumericViewModelPropertyEx<decimal> prop, Lockable<RangedNumeric> info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            // Keeps the current RangeId when the wrapped value has none, then casts so the base
            // overload is chosen.
            prop.RangeId = info.Value.RangeId ?? prop.RangeId;
            ((NumericViewModelProperty<decimal>)prop).Populate(info, eventsToRaise);
        }
        public static void Populate(this NumericViewModelProperty<decimal> prop, Lockable<RangedNumeric> info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (prop == null)
                return; // No property; Quick, Fast & Efficient
            if (info.Value.IncrementDeltaStep != null)
                prop.Increment = info.Value.IncrementDeltaStep.Value;
            if (info.Value.DecrementDeltaStep != null)
                prop.Decrement = info.Value.DecrementDeltaStep.Value;
            if (info.Value.Minimum != null)
                prop.Minimum = info.Value.Minimum;
            if (info.Value.Maximum != null)
                prop.Maximum = info.Value.Maximum;
            prop.FormatString = info.Value.Format ?? "";
            // An empty value becomes null through SetValue, and the lock is applied only after the
            // value is written.
            prop.SetValue(info.Value.IsEmpty ? null : (decimal?)info.Value.RoundedValue, eventsToRaise);
            prop.IsReadonly = info.Locked;
        }
    }
}
