/*
 * Holds a nullable numeric view-model value together with two separate error lists, one for
 * validation and one for notifications, both filled from CSharpFunctionalExtensions results. Each
 * Register method clears its list and then either calls the matching Append method or does the
 * append step inline. Append passes a failure's errors through the per-call filter, or through
 * Filter when none is given, and stores them. On success it writes the value through Populate,
 * SetValue or the Populate extension, then reruns base.Validate or RefreshNotifications. The
 * constructors add the instance as its own validator and notifier, and its Validate and
 * CheckNotification members report the stored lists instead of inspecting the value passed in.
 * Populate copies format, range id, step sizes and bounds from RangedNumeric or Numeric data.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.WPF.MVVM.Validators;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Engine.ViewModels
{
    /// <summary>
    /// TValue must be a comparable struct, and the value is held as TValue?, so null means no
    /// value. The two implicit conversions at the end either collapse that null to default(TValue)
    /// or keep it as null.
    /// </summary>
    public class NumericViewModelPropertyEx<TValue> : NumericViewModelProperty<TValue>, IValidator<TValue?>, INotifier<TValue?>, IErrorFilterable where TValue : struct, IComparable<TValue>
    {
        /// <summary>
        /// Backs the RangeChanged event. The event's add and remove accessors forward to it, and
        /// the RangeId setter raises through it.
        /// </summary>
        private readonly WeakEventSource<ValueChangedEventArgs<WeighingRangeId>> _rangeChangedEventSource = new WeakEventSource<ValueChangedEventArgs<WeighingRangeId>>();
        /// <summary>
        /// When true, CommitValue sends every write of Value through SetValue with the forced flags
        /// instead of the base setter. The forceValueUpdates constructors set it only after their
        /// chained constructor has finished. It is private protected, so derived classes in this
        /// assembly can change it too.
        /// </summary>
        private protected bool _forceValueUpdates;
        private WeighingRangeId _rangeId;
        /// <summary>
        /// Raised only when RangeId really changes, and after PropertyChanged for RangeId. The
        /// event args carry only the new id, not the old one.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<WeighingRangeId>> RangeChanged
        {
            add => _rangeChangedEventSource.Subscribe(value);
            remove => _rangeChangedEventSource.Unsubscribe(value);
        }
        public WeighingRangeId RangeId
        {
            get => _rangeId;
            set
            {
                // Equal ids return early, so repeated Populate calls with the same range raise
                // neither PropertyChanged nor RangeChanged.
                if (value == _rangeId) { return; }
                _rangeId = value;
                RaisePropertyChanged(nameof(RangeId));
                // Raised after the field and PropertyChanged are updated, so a handler that reads
                // RangeId sees the new id.
                _rangeChangedEventSource.Raise(this, new ValueChangedEventArgs<WeighingRangeId>(_rangeId));

            }
        }
        /// <summary>
        /// Translations passed to each stored error when messages and notifications are built.
        /// Every constructor seeds it with exactly one non-null entry. SetTranslations replaces the
        /// list and AddTranslations extends it.
        /// </summary>
        private readonly List<Translation> _translations = new List<Translation>();
        /// <summary>
        /// Source of everything Validate and MultiValidate report. Only the
        /// Register/AppendValidatedResult methods fill it: Register clears it first, Append only
        /// adds.
        /// </summary>
        private List<ValidationError> _validationErrors = new List<ValidationError>();
        /// <summary>
        /// Source of everything CheckNotification and CheckNotifications report. It is kept apart
        /// from _validationErrors, so clearing or filling one leaves the other untouched.
        /// </summary>
        private List<ValidationError> _notificationErrors = new List<ValidationError>();
        /// <summary>
        /// Default predicate applied to incoming errors when a call passes no filter of its own. It
        /// is set once in the constructor, either as a property-name match or as the caller's
        /// predicate. A per-call filter replaces it entirely instead of being combined with it.
        /// </summary>
        public Func<ValidationError, bool> Filter { get; private set; }

        /// <summary>
        /// Chains to the name-based constructor and then sets the force flag. Passing false gives
        /// exactly the state the chained constructor alone would give.
        /// </summary>
        public NumericViewModelPropertyEx(string propertyName, Translation translation, bool forceValueUpdates, ViewModelPropertyOptions options = ViewModelPropertyOptions.NotifyOnTargetUpdated) : this( propertyName, translation, options)
        {
            _forceValueUpdates = forceValueUpdates;
        }

        /// <summary>
        /// Chains to the predicate-based constructor and then sets the force flag. A null predicate
        /// throws in the chained constructor, before the flag is assigned.
        /// </summary>
        public NumericViewModelPropertyEx(Func<ValidationError, bool> resultFilter, Translation translation, bool forceValueUpdates, ViewModelPropertyOptions options = ViewModelPropertyOptions.NotifyOnTargetUpdated) : this (resultFilter, translation, options)
        {
            _forceValueUpdates = forceValueUpdates;
        }
        /// <summary>
        /// Throws ArgumentNullException for a null, empty or whitespace-only name, and for a null
        /// translation. The Filter it builds keeps an error only when its PropertyName equals this
        /// name ignoring case. For example, "Weight" accepts errors named "weight" but rejects
        /// "WeightNet".
        /// </summary>
        public NumericViewModelPropertyEx(string propertyName, Translation translation, ViewModelPropertyOptions options = ViewModelPropertyOptions.NotifyOnTargetUpdated) : base(options)
        {
            if (string.IsNullOrWhiteSpace(propertyName)) { throw new ArgumentNullException(nameof(propertyName)); }
            Filter = ve => string.Equals(ve.PropertyName, propertyName, StringComparison.OrdinalIgnoreCase);
            _translations.Add(translation ?? throw new ArgumentNullException(nameof(translation)));
            // Adds this instance through the base AddValidator and AddNotifier. Its Validate,
            // MultiValidate and CheckNotification members then answer from the two stored error
            // lists.
            AddValidator(this);
            AddNotifier(this);
        }

        /// <summary>
        /// Runs the same checks as the name-based constructor, but the base is built with
        /// initialValue first. That value is therefore in place before the filter and the
        /// self-registration are set up.
        /// </summary>
        public NumericViewModelPropertyEx(TValue initialValue, string propertyName, Translation translation, ViewModelPropertyOptions options = ViewModelPropertyOptions.NotifyOnTargetUpdated) : base(initialValue, options)
        {
            if (string.IsNullOrWhiteSpace(propertyName)) { throw new ArgumentNullException(nameof(propertyName)); }
            Filter = ve => string.Equals(ve.PropertyName, propertyName, StringComparison.OrdinalIgnoreCase);
            _translations.Add(translation ?? throw new ArgumentNullException(nameof(translation)));
            AddValidator(this);
            AddNotifier(this);
        }

        /// <summary>
        /// Every write goes through CommitValue, so both the force flag and any override of
        /// CommitValue affect bindings and direct assignments alike. Reads come straight from the
        /// base.
        /// </summary>
        public override TValue? Value { get => base.Value; set
            {
                CommitValue(value);
            }
        }
        /// <summary>
        /// Virtual and private protected, so a derived class in this assembly can change how writes
        /// are committed. With the flag off this is a plain base assignment. With it on, SetValue
        /// receives ForceTargetProperty, TargetPropertyChanged and RemoveImplicitConverter
        /// together.
        /// </summary>
        private protected virtual void CommitValue(TValue? value)
        {
            if (_forceValueUpdates)
            {
                SetValue(value, ValueChangeEvents.ForceTargetProperty | ValueChangeEvents.TargetPropertyChanged | ValueChangeEvents.RemoveImplicitConverter);
            }
            else
            {
                base.Value = value;
            }
        }
        /// <summary>
        /// Uses the supplied predicate as Filter instead of a name match, so one property can
        /// accept errors under several names or by any other rule. A null predicate or a null
        /// translation throws ArgumentNullException.
        /// </summary>
        public NumericViewModelPropertyEx(Func<ValidationError, bool> resultFilter, Translation translation, ViewModelPropertyOptions options = ViewModelPropertyOptions.NotifyOnTargetUpdated) : base(options)
        {
            Filter = resultFilter ?? throw new ArgumentNullException(nameof(resultFilter));
            _translations.Add(translation ?? throw new ArgumentNullException(nameof(translation)));
            AddValidator(this);
            AddNotifier(this);
        }

        /// <summary>
        /// Same as the predicate constructor, but the base is built with initialValue before the
        /// filter and the self-registration are set up.
        /// </summary>
        public NumericViewModelPropertyEx(TValue initialValue, Func<ValidationError, bool> resultFilter, Translation translation, ViewModelPropertyOptions options = ViewModelPropertyOptions.NotifyOnTargetUpdated) : base(initialValue, options)
        {
            Filter = resultFilter ?? throw new ArgumentNullException(nameof(resultFilter));
            _translations.Add(translation ?? throw new ArgumentNullException(nameof(translation)));
            AddValidator(this);
            AddNotifier(this);
        }
        /// <summary>
        /// Replaces rather than extends the list. Calling it with no arguments empties the list,
        /// and ChooseTranslation then receives an empty list for every stored error.
        /// </summary>
        public void SetTranslations(params Translation[] translation)
        {
            _translations.Clear();
            AddTranslations(translation);
        }
        /// <summary>
        /// With params, calling it with no arguments gives an empty array and adds nothing. An
        /// explicit null array makes ToArray throw ArgumentNullException. Elements are not checked,
        /// so null entries can get into the list, unlike the single translation the constructors
        /// accept.
        /// </summary>
        public void AddTranslations(params Translation [] translations)
        {
            _translations.AddRange(translations.ToArray());
        }
        #region NOTIFICATIONS
        /// <summary>
        /// Always the zero value of OnErrorBehavior; nothing in this class changes it.
        /// </summary>
        public OnErrorBehavior OnErrorBehavior => default(OnErrorBehavior);
        /// <summary>
        /// Returns the first stored notification, or default when _notificationErrors is empty. The
        /// value argument is never read.
        /// </summary>
        public Notification CheckNotification(TValue? value) => CheckNotifications(value)?.FirstOrDefault();
        /// <summary>
        /// Lazily turns each stored notification error into a Notification using the current
        /// translations. It iterates the live list, so the result reflects the list at enumeration
        /// time. Clearing or appending to the list while a consumer is still enumerating makes the
        /// List enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerable<Notification> CheckNotifications(TValue? value)
        {
            foreach (var ve in _notificationErrors)
            {
                yield return ve.ToNotification(_translations);
            }
        }
        /// <summary>
        /// Overload for a non-nullable argument. It yields the same notifications as the nullable
        /// overload, because neither reads the value.
        /// </summary>
        public Notification CheckNotification(TValue value) => CheckNotifications(value)?.FirstOrDefault();
        public IEnumerable<Notification> CheckNotifications(TValue value)
        {
            foreach (var ve in _notificationErrors)
            {
                yield return ve.ToNotification(_translations);
            }
        }
        #endregion
        #region VALIDATIONS
        /// <summary>
        /// Yields one changeable message per stored validation error, whatever the value.
        /// ChooseTranslation picks from _translations, and the lambda maps any translation to that
        /// error's text. Since C# foreach variables are scoped per iteration, each lambda keeps its
        /// own error rather than the last one.
        /// </summary>
        public IEnumerable<IChangeableString> MultiValidate(TValue? value)
        {
            foreach (var ve in _validationErrors)
            {
                yield return ChangeableString.Create(ve.ChooseTranslation(_translations), t => ve.GetTranslation(t));
            }
        }

        /// <summary>
        /// Returns the first message, or default when no validation errors are stored. With three
        /// stored errors, only the first reaches Validate, while MultiValidate yields all three.
        /// </summary>
        public IChangeableString Validate(TValue? value) => MultiValidate(value)?.FirstOrDefault();
        /// <summary>
        /// Overload for a non-nullable argument. It is identical to the nullable MultiValidate,
        /// since the value is ignored.
        /// </summary>
        public IEnumerable<IChangeableString> MultiValidate(TValue value)
        {
            foreach (var ve in _validationErrors)
            {
                yield return ChangeableString.Create(ve.ChooseTranslation(_translations), t => ve.GetTranslation(t));
            }
        }

        public IChangeableString Validate(TValue value) => MultiValidate(value)?.FirstOrDefault();
        #endregion

        /// <summary>
        /// Null info sets the value to null and the format to an empty string, but keeps range id,
        /// steps and bounds. Non-null info goes to the struct overload, which sets FormatString
        /// itself; the trailing line then writes the same format a second time.
        /// </summary>
        public void Populate(RangedNumeric? info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (info.HasValue)
            {
                Populate(info.Value, eventsToRaise);
            }
            else
            {
                SetValue(default(TValue?), eventsToRaise);
            }
            FormatString = info?.Format ?? "";
        }
        /// <summary>
        /// Absent fields leave current settings in place. A null RangeId keeps the old id, and
        /// missing steps or bounds are not reset, so values from an earlier Populate survive. The
        /// value is written last, after range, steps, bounds and format.
        /// </summary>
        public void Populate(RangedNumeric info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            RangeId = info.RangeId ?? RangeId;
            if (info.IncrementDeltaStep.HasValue)
            {
                // Boxing and then unboxing succeeds only when the boxed step's runtime type is
                // exactly TValue. For example, a decimal step fed to an int property throws
                // InvalidCastException instead of converting.
                Increment = (TValue)(object)info.IncrementDeltaStep;
            }
            if (info.DecrementDeltaStep.HasValue)
            {
                Decrement = (TValue)(object)info.DecrementDeltaStep;
            }
            if (info.Minimum.HasValue)
            {
                // A non-empty nullable bound boxes its underlying value. Unboxing it to TValue?
                // works under the same exact-type rule as the steps.
                Minimum = (TValue?)(object)info.Minimum;
            }
            if (info.Maximum.HasValue)
            {
                Maximum = (TValue?)(object)info.Maximum;
            }
            FormatString = info.Format ?? "";
            // An empty info stores default(TValue), for example 0 for int, not null. Otherwise
            // RoundedValue is unboxed to TValue under the exact-type rule and passed to SetValue
            // with the caller's events.
            SetValue(info.IsEmpty ? default(TValue) : (TValue)(object)info.RoundedValue, eventsToRaise);
        }

        /// <summary>
        /// Same shape as the RangedNumeric? overload: null clears the value and the format but
        /// leaves range id, steps and bounds alone.
        /// </summary>
        public void Populate(Numeric? info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            if (info.HasValue)
            {
                Populate(info.Value, eventsToRaise);
            }
            else
            {
                SetValue(default(TValue?), eventsToRaise);
            }
            FormatString = info?.Format ?? "";
        }
        /// <summary>
        /// Reads no range id, steps, bounds or IsEmpty, so those keep whatever an earlier
        /// RangedNumeric Populate left. RoundedValue is always unboxed, so it must be exactly
        /// TValue.
        /// </summary>
        public void Populate(Numeric info, ValueChangeEvents eventsToRaise = ValueChangeEvents.None)
        {
            FormatString = info.Format ?? "";
            SetValue((TValue)(object)info.RoundedValue, eventsToRaise);
        }
        /// <summary>
        /// Clears _validationErrors so only this result's errors remain, then lets Append add
        /// errors or populate. The null check on the resolver comes before the clear, so a null
        /// resolver throws and the old errors survive.
        /// </summary>
        public bool RegisterValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, RangedNumeric> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _validationErrors.Clear();
            return AppendValidatedResult<TBoxed>(result, resolve, events, filter);
        }
        /// <summary>
        /// Does the append step inline instead of delegating. On success the resolved TValue? goes
        /// straight to SetValue: null empties the value, and format, range and bounds are
        /// untouched.
        /// </summary>
        public bool RegisterValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, TValue?> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _validationErrors.Clear();
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => SetValue(resolve(res), events));
            // Runs after both taps, so the revalidation sees the new error list on failure and the
            // new value on success.
            base.Validate();
            return result.IsSuccess;
        }
        /// <summary>
        /// Adds errors without clearing, so two failing calls that each pass one error leave two
        /// messages. On failure the value is untouched. On success the resolver runs once, its
        /// RangedNumeric goes through Populate, and no errors are added. The return is
        /// result.IsSuccess, whether or not any errors passed the filter.
        /// </summary>
        public virtual bool AppendValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, RangedNumeric> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(resolve(res), events));
            base.Validate();
            return result.IsSuccess;
        }

        public bool RegisterValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, RangedNumeric?> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _validationErrors.Clear();
            return AppendValidatedResult<TBoxed>(result, resolve, events, filter);
        }
        /// <summary>
        /// Same sequence for a nullable RangedNumeric. A null from the resolver clears the value
        /// and the format through the nullable Populate, and leaves bounds and range id as they
        /// were.
        /// </summary>
        public virtual bool AppendValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, RangedNumeric?> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(resolve(res), events));
            base.Validate();
            return result.IsSuccess;
        }
        public bool RegisterValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Numeric?> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _validationErrors.Clear();
            return AppendValidatedResult<TBoxed>(result, resolve, events, filter);
        }
        /// <summary>
        /// Numeric? variant. Success with a null Numeric empties the value and the format, while
        /// range id, steps and bounds keep their earlier settings.
        /// </summary>
        public virtual bool AppendValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Numeric?> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(resolve(res), events));
            base.Validate();
            return result.IsSuccess;
        }
        public bool RegisterValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Numeric> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _validationErrors.Clear();
            return AppendValidatedResult<TBoxed>(result, resolve, events, filter);
        }
        /// <summary>
        /// Numeric variant. Success sets only format and value from the resolved data, so bounds
        /// and range id stay as the last RangedNumeric set them.
        /// </summary>
        public virtual bool AppendValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Numeric> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(resolve(res), events));
            base.Validate();
            return result.IsSuccess;
        }
        public bool RegisterValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, TValue> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _validationErrors.Clear();
            return AppendValidatedResult<TBoxed>(result, resolve, events, filter);
        }
        /// <summary>
        /// This overload is not virtual, unlike most of its siblings. The resolved TValue goes to
        /// the Populate extension from NorreRo.Engine.Extensions, with TValue? named as its type
        /// argument.
        /// </summary>
        public bool AppendValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, TValue> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => this.Populate<TValue?>(resolve(res), events));
            base.Validate();
            return result.IsSuccess;
        }



        public bool RegisterValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<RangedNumeric?>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _validationErrors.Clear();
            return AppendValidatedResult<TBoxed>(result, resolve, events, filter);
        }
        /// <summary>
        /// For Lockable data the value is populated first and IsReadonly is then set from Locked,
        /// so the lock takes effect with the new value already in place. On failure neither
        /// changes, and the field stays as editable or as locked as it was.
        /// </summary>
        public virtual bool AppendValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<RangedNumeric?>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                var tmp = resolve(res);
                Populate(tmp.Value, events);
                IsReadonly = tmp.Locked;
            });
            base.Validate();
            return result.IsSuccess;
        }

        public bool RegisterValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<RangedNumeric>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _validationErrors.Clear();
            return AppendValidatedResult<TBoxed>(result, resolve, events, filter);
        }
        public virtual bool AppendValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<RangedNumeric>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                var tmp = resolve(res);
                Populate(tmp.Value, events);
                IsReadonly = tmp.Locked;
            });
            base.Validate();
            return result.IsSuccess;
        }

        /// <summary>
        /// The type parameter TNum appears in no parameter, so it cannot be inferred and callers
        /// must name both type arguments. The call forwards to the Lockable&lt;Numeric?&gt; append.
        /// </summary>
        public bool RegisterValidatedResult<TBoxed, TNum>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<Numeric?>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _validationErrors.Clear();
            return AppendValidatedResult<TBoxed>(result, resolve, events, filter);
        }
        public virtual bool AppendValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<Numeric?>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                var tmp = resolve(res);
                Populate(tmp.Value, events);
                IsReadonly = tmp.Locked;
            });
            base.Validate();
            return result.IsSuccess;
        }

        public bool RegisterValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<Numeric>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _validationErrors.Clear();
            return AppendValidatedResult<TBoxed>(result, resolve, events, filter);
        }
        public virtual bool AppendValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<Numeric>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                var tmp = resolve(res);
                Populate(tmp.Value, events);
                IsReadonly = tmp.Locked;
            });
            base.Validate();
            return result.IsSuccess;
        }

        public bool RegisterValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<TValue>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _validationErrors.Clear();
            return AppendValidatedResult<TBoxed>(result, resolve, events, filter);
        }
        /// <summary>
        /// Lockable&lt;TValue&gt; variant. The value goes through the Populate extension, and
        /// IsReadonly is then copied from Locked.
        /// </summary>
        public virtual bool AppendValidatedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<TValue>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                var tmp = resolve(res);
                this.Populate<TValue?>(tmp.Value, events);
                IsReadonly = tmp.Locked;
            });
            base.Validate();
            return result.IsSuccess;
        }
        /// <summary>
        /// The non-generic overloads receive a result that already holds the data, so they need no
        /// resolver and check none.
        /// </summary>
        public bool RegisterValidatedResult(Result<RangedNumeric?, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            return AppendValidatedResult(result, events, filter);
        }
        /// <summary>
        /// The `is var _` pattern always matches, so this expression first runs the error and
        /// success taps for their side effects, then reruns the base validation and returns
        /// `result.IsSuccess`. On failure
        /// `_validationErrors` gains the filtered errors and the value is left as it was; on
        /// success the value is populated and no errors are added.
        /// </summary>
        public virtual bool AppendValidatedResult(Result<RangedNumeric?, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null) => result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(res, events)) is var _ &&
            RevalidateAndReturn(result.IsSuccess);
        /// <summary>
        /// Lets the expression-bodied Append overloads run base.Validate after the taps within a
        /// single expression. It returns the success flag, which is evaluated as its argument
        /// before the revalidation runs.
        /// </summary>
        private bool RevalidateAndReturn(bool success)
        {
            base.Validate();
            return success;
        }
        public bool RegisterValidatedResult(Result<RangedNumeric, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            return AppendValidatedResult(result, events, filter);
        }
        /// <summary>
        /// Same tap-then-revalidate expression as the RangedNumeric? overload, using the struct
        /// Populate, which honours IsEmpty.
        /// </summary>
        public virtual bool AppendValidatedResult(Result<RangedNumeric, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null) => result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(res, events)) is var _ &&
            RevalidateAndReturn(result.IsSuccess);
        public bool RegisterValidatedResult(Result<Numeric?, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            return AppendValidatedResult(result, events, filter);
        }
        /// <summary>
        /// Same expression pattern for Numeric?. A successful null clears the value and the format.
        /// </summary>
        public virtual bool AppendValidatedResult(Result<Numeric?, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null) => result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(res, events)) is var _ &&
            RevalidateAndReturn(result.IsSuccess);
        public bool RegisterValidatedResult(Result<Numeric, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            return AppendValidatedResult(result, events, filter);
        }
        /// <summary>
        /// Same expression pattern for Numeric. Only format and value change on success.
        /// </summary>
        public virtual bool AppendValidatedResult(Result<Numeric, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null) => result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(res, events)) is var _ &&
            RevalidateAndReturn(result.IsSuccess);
        public bool RegisterValidatedResult(Result<TValue, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            return AppendValidatedResult(result, events, filter);
        }
        /// <summary>
        /// Same expression pattern. The TValue goes through the Populate extension with TValue? as
        /// its type argument.
        /// </summary>
        public virtual bool AppendValidatedResult(Result<TValue, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null) => result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => this.Populate<TValue?>(res, events)) is var _ &&
            RevalidateAndReturn(result.IsSuccess);
        public bool RegisterValidatedResult(Result<Lockable<RangedNumeric?>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            return AppendValidatedResult(result, events, filter);
        }
        /// <summary>
        /// Lockable counterpart without a resolver. Populate runs before IsReadonly is set from
        /// Locked, and a failure changes neither.
        /// </summary>
        public virtual bool AppendValidatedResult(Result<Lockable<RangedNumeric?>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                Populate(res.Value, events);
                IsReadonly = res.Locked;
            });
            base.Validate();
            return result.IsSuccess;
        }
        public bool RegisterValidatedResult(Result<Lockable<RangedNumeric>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            return AppendValidatedResult(result, events, filter);
        }
        /// <summary>
        /// Non-null RangedNumeric inside the Lockable, so IsEmpty decides between default(TValue)
        /// and RoundedValue before the lock is applied.
        /// </summary>
        public virtual bool AppendValidatedResult(Result<Lockable<RangedNumeric>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                Populate(res.Value, events);
                IsReadonly = res.Locked;
            });
            base.Validate();
            return result.IsSuccess;
        }
        public bool RegisterValidatedResult(Result<Lockable<Numeric?>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            return AppendValidatedResult(result, events, filter);
        }
        public virtual bool AppendValidatedResult(Result<Lockable<Numeric?>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                Populate(res.Value, events);
                IsReadonly = res.Locked;
            });
            base.Validate();
            return result.IsSuccess;
        }
        public bool RegisterValidatedResult(Result<Lockable<Numeric>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            return AppendValidatedResult(result, events, filter);
        }
        public virtual bool AppendValidatedResult(Result<Lockable<Numeric>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                Populate(res.Value, events);
                IsReadonly = res.Locked;
            });
            base.Validate();
            return result.IsSuccess;
        }
        public bool RegisterValidatedResult(Result<Lockable<TValue>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            return AppendValidatedResult(result, events, filter);
        }
        /// <summary>
        /// Lockable&lt;TValue&gt; without a resolver. It populates through the extension and then
        /// applies Locked to IsReadonly.
        /// </summary>
        public virtual bool AppendValidatedResult(Result<Lockable<TValue>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                this.Populate<TValue?>(res.Value, events);
                IsReadonly = res.Locked;
            });
            base.Validate();
            return result.IsSuccess;
        }

        /// <summary>
        /// Records errors from a bare validation state that carries no value. A null state throws
        /// before the list is cleared. The return value comes from the Append it calls, which is
        /// always false.
        /// </summary>
        public bool RegisterValidatedResult(IValidationState result, Func<ValidationError, bool> filter = null)
        {
            if (result == null) { throw new ArgumentNullException(nameof(result)); }
            _validationErrors.Clear();
            return AppendValidatedResult(result, filter);
        }
        /// <summary>
        /// Does the append step inline. The nullable value goes straight to SetValue, so null
        /// empties it, and format, range and bounds stay as they are.
        /// </summary>
        public bool RegisterValidatedResult(Result<TValue?, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            result
            .TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => SetValue(res, events));
            base.Validate();
            return result.IsSuccess;
        }
        /// <summary>
        /// Returns false in every case, even when the state yields no errors or the filter drops
        /// them all. A caller cannot read this return as a success flag.
        /// </summary>
        public virtual bool AppendValidatedResult(IValidationState result, Func<ValidationError, bool> filter = null)
        {
            if (result == null) { throw new ArgumentNullException(nameof(result)); }
            _validationErrors.AddRange(result.ToErrors().Where(filter ?? Filter));
            base.Validate();
            return false;
        }
        /// <summary>
        /// A Unit result carries no value. On success it only clears the list and revalidates; on
        /// failure it stores the filtered errors first.
        /// </summary>
        public bool RegisterValidatedResult(Result<Unit, IValidationState> result, Func<ValidationError, bool> filter = null)
        {
            _validationErrors.Clear();
            return AppendValidatedResult(result, filter);
        }
        public virtual bool AppendValidatedResult(Result<Unit, IValidationState> result, Func<ValidationError, bool> filter = null)
        {
            // Only the error branch is tapped, because there is no value to populate on success.
            result.TapError(err => _validationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)));
            base.Validate();
            return result.IsSuccess;
        }

        #region NOTIFIERS
        /// <summary>
        /// The notification Registers clear only _notificationErrors, so validation errors stay in
        /// place. This overload returns nothing and discards the Append result.
        /// </summary>
        public void RegisterNotifiedResult(Result<RangedNumeric?, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, events, filter);
        }
        /// <summary>
        /// Mirrors AppendValidatedResult, but writes to _notificationErrors and ends with
        /// RefreshNotifications instead of base.Validate. A successful result still populates the
        /// value.
        /// </summary>
        public virtual bool AppendNotifiedResult(Result<RangedNumeric?, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(res, events));
            RefreshNotifications();
            return result.IsSuccess;
        }
        public void RegisterNotifiedResult(Result<RangedNumeric, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, events, filter);
        }
        public virtual bool AppendNotifiedResult(Result<RangedNumeric, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(res, events));
            RefreshNotifications();
            return result.IsSuccess;
        }
        public void RegisterNotifiedResult(Result<Numeric?, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, events, filter);
        }
        public virtual bool AppendNotifiedResult(Result<Numeric?, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(res, events));
            RefreshNotifications();
            return result.IsSuccess;
        }
        public void RegisterNotifiedResult(Result<Numeric, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, events, filter);
        }
        public virtual bool AppendNotifiedResult(Result<Numeric, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(res, events));
            RefreshNotifications();
            return result.IsSuccess;
        }

        /// <summary>
        /// Unlike the resolver-based validation Registers, this clears the list before any null
        /// check. A null resolver then throws inside Append after the old notifications are already
        /// gone.
        /// </summary>
        public void RegisterNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, RangedNumeric?> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, resolve, events, filter);
        }
        public virtual bool AppendNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, RangedNumeric?> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(resolve(res), events));
            RefreshNotifications();
            return result.IsSuccess;
        }
        public void RegisterNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, RangedNumeric> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, resolve, events, filter);
        }
        public virtual bool AppendNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, RangedNumeric> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(resolve(res), events));
            RefreshNotifications();
            return result.IsSuccess;
        }
        public void RegisterNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Numeric?> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, resolve, events, filter);
        }
        public virtual bool AppendNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Numeric?> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(resolve(res), events));
            RefreshNotifications();
            return result.IsSuccess;
        }
        public void RegisterNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Numeric> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, resolve, events, filter);
        }
        public virtual bool AppendNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Numeric> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => Populate(resolve(res), events));
            RefreshNotifications();
            return result.IsSuccess;
        }



        public void RegisterNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<RangedNumeric?>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, resolve, events, filter);
        }
        /// <summary>
        /// Populates and then sets IsReadonly from Locked, the same order as the validation
        /// counterpart.
        /// </summary>
        public virtual bool AppendNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<RangedNumeric?>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                var tmp = resolve(res);
                Populate(tmp.Value, events);
                IsReadonly = tmp.Locked;
            });
            RefreshNotifications();
            return result.IsSuccess;
        }

        public void RegisterNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<Numeric?>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, resolve, events, filter);
        }
        public virtual bool AppendNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<Numeric?>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                var tmp = resolve(res);
                Populate(tmp.Value, events);
                IsReadonly = tmp.Locked;
            });
            RefreshNotifications();
            return result.IsSuccess;
        }

        public void RegisterNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<Numeric>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, resolve, events, filter);
        }
        public virtual bool AppendNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<Numeric>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                var tmp = resolve(res);
                Populate(tmp.Value, events);
                IsReadonly = tmp.Locked;
            });
            RefreshNotifications();
            return result.IsSuccess;
        }

        public void RegisterNotifiedResult(Result<Lockable<RangedNumeric?>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, events, filter);
        }
        /// <summary>
        /// Without a resolver, this overload only populates. IsReadonly is left unchanged, unlike
        /// the resolver-based Lockable notification overloads.
        /// </summary>
        public virtual bool AppendNotifiedResult(Result<Lockable<RangedNumeric?>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                Populate(res.Value, events);
            });
            RefreshNotifications();
            return result.IsSuccess;
        }
        public void RegisterNotifiedResult(Result<Lockable<RangedNumeric>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, events, filter);
        }
        public virtual bool AppendNotifiedResult(Result<Lockable<RangedNumeric>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                Populate(res.Value, events);
            });
            RefreshNotifications();
            return result.IsSuccess;
        }
        public void RegisterNotifiedResult(Result<Lockable<Numeric?>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, events, filter);
        }
        public virtual bool AppendNotifiedResult(Result<Lockable<Numeric?>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                Populate(res.Value, events);
            });
            RefreshNotifications();
            return result.IsSuccess;
        }
        public void RegisterNotifiedResult(Result<Lockable<Numeric>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(result, events, filter);
        }
        public virtual bool AppendNotifiedResult(Result<Lockable<Numeric>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                Populate(res.Value, events);
            });
            RefreshNotifications();
            return result.IsSuccess;
        }

        /// <summary>
        /// Clears the list and refills it from a bare state. Unlike the validation counterpart, a
        /// null state is accepted here.
        /// </summary>
        public void RegisterNotifiedResult(IValidationState errors, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            AppendNotifiedResult(errors, filter);
        }
        /// <summary>
        /// A null state contributes an empty collection, so the call still runs
        /// RefreshNotifications. After a Register this leaves no notifications at all. It returns
        /// nothing, whereas the validation counterpart returns a constant false.
        /// </summary>
        public virtual void AppendNotifiedResult(IValidationState errors, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.AddRange((errors?.ToErrors() ?? (ValidationErrorCollection)Array.Empty<ValidationError>()).Where(filter ?? Filter));
            RefreshNotifications();
        }
        public bool RegisterNotifiedResult(Result<Unit, IValidationState> result, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            return AppendNotifiedResult(result, filter);
        }
        public virtual bool AppendNotifiedResult(Result<Unit, IValidationState> result, Func<ValidationError, bool> filter = null)
        {
            result.TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)));
            RefreshNotifications();
            return result.IsSuccess;
        }

        /// <summary>
        /// TValue notification variant. On success the value goes through the Populate extension
        /// with TValue? as its type argument.
        /// </summary>
        public virtual bool AppendNotifiedResult(Result<TValue, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => this.Populate<TValue?>(res, events));
            RefreshNotifications();
            return result.IsSuccess;
        }
        public bool RegisterNotifiedResult(Result<TValue, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            return AppendNotifiedResult(result, events, filter);
        }
        public virtual bool AppendNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, TValue> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res => this.Populate<TValue?>(resolve(res), events));
            RefreshNotifications();
            return result.IsSuccess;
        }
        /// <summary>
        /// Checks the resolver before clearing, so a null resolver leaves the existing
        /// notifications in place. It returns the Append result, unlike the void Register overloads
        /// above.
        /// </summary>
        public bool RegisterNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, TValue> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _notificationErrors.Clear();
            return AppendNotifiedResult<TBoxed>(result, resolve, events, filter);
        }
        public bool RegisterNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<TValue>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            _notificationErrors.Clear();
            return AppendNotifiedResult<TBoxed>(result, resolve, events, filter);
        }
        /// <summary>
        /// Populates through the extension and then sets IsReadonly from Locked, matching the
        /// resolver-based Lockable overloads.
        /// </summary>
        public virtual bool AppendNotifiedResult<TBoxed>(Result<TBoxed, IValidationState> result, Func<TBoxed, Lockable<TValue>> resolve, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            if (resolve == null) { throw new ArgumentNullException(nameof(resolve)); }
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                var tmp = resolve(res);
                this.Populate<TValue?>(tmp.Value, events);
                IsReadonly = tmp.Locked;
            });
            RefreshNotifications();
            return result.IsSuccess;
        }
        public bool RegisterNotifiedResult(Result<Lockable<TValue>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            _notificationErrors.Clear();
            return AppendNotifiedResult(result, events, filter);
        }
        /// <summary>
        /// Populates only. IsReadonly keeps its current setting, as in the other resolver-free
        /// Lockable notification overloads.
        /// </summary>
        public virtual bool AppendNotifiedResult(Result<Lockable<TValue>, IValidationState> result, ValueChangeEvents events = ValueChangeEvents.Default, Func<ValidationError, bool> filter = null)
        {
            result
            .TapError(err => _notificationErrors.AddRange(err.ToErrors().Where(filter ?? Filter)))
            .Tap(res =>
            {
                this.Populate<TValue?>(res.Value, events);
            });
            RefreshNotifications();
            return result.IsSuccess;
        }
        #endregion NOTIFIERS
        /// <summary>
        /// A null property and a null Value both convert to default(TValue). For example, an int
        /// property holding null yields 0, so this conversion cannot tell an empty value from zero.
        /// </summary>
        public static implicit operator TValue(NumericViewModelPropertyEx<TValue> p) => p?.ToTValue() ?? default;
        /// <summary>
        /// Same as the implicit TValue conversion for a non-null instance: an empty value gives
        /// default(TValue).
        /// </summary>
        public TValue ToTValue()
        {
            return Value ?? default;
        }
        /// <summary>
        /// Keeps null distinct from zero: a null property or an empty Value both convert to null.
        /// </summary>
        public static implicit operator TValue?(NumericViewModelPropertyEx<TValue> p) => p?.Value;
        public TValue? ToNullable()
        {
            return Value;
        }
    }
}
