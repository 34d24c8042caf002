/*
 * Wraps one value of type T for a view model and keeps its validation errors, notifications and
 * change-tracking state in step with that value. Every write goes through InternalSetValue. It
 * lets BeforeChange handlers cancel or replace the value, stores it, reruns Validate and then
 * RefreshNotifications, and finally raises PropertyChanged and the requested after-change events.
 * Validate must run before RefreshNotifications: a validator with ValidateOwnAndHaltNotification
 * sets _notificationsHalted, and that flag makes the refresh skip every notifier. Other
 * IChangeable objects can be registered as trigger sources, so that their AfterChange reruns
 * validation or notifications. With TrackChanges, Init and Accept set a baseline that IsDirty
 * compares against and Rollback restores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using PRIRONOR.WPF.MVVM.Validators;


namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    /// <summary>
    /// The string indexer, Error, HasErrors, ErrorsChanged and GetErrors expose the errors only
    /// under the property name Value. Any other name yields null.
    /// </summary>
    [DebuggerDisplay("{Value}, Valid: {IsValid}")]
    public class ViewModelProperty<T> : IViewModelProperty<T>
    {
        #region Fields

        /// <summary>
        /// The options.
        /// </summary>
        private readonly ViewModelPropertyOptions _options;

        /// <summary>
        /// Set while a validator with ValidateOwnAndHaltNotification has errors.
        /// </summary>
        private bool _notificationsHalted;

        /// <summary>
        /// The current value.
        /// </summary>
        private T _value;

        /// <summary>
        /// The errors read only collection.
        /// </summary>
        private readonly ReadOnlyCollection<IChangeableString> _errorsReadOnlyCollection;

        /// <summary>
        /// The notifications read only collection.
        /// </summary>
        private readonly ReadOnlyCollection<Notification> _notificationsReadOnlyCollection;

        /// <summary>
        /// The initial value.
        /// </summary>
        private T _initialValue;

        /// <summary>
        /// Whether this instance has been disposed.
        /// </summary>
        private bool _disposedValue;

        /// <summary>
        /// Event raised when a property changes
        /// </summary>
        private readonly PropertyChangedWeakEventSource _propertyChangedEventSource = new PropertyChangedWeakEventSource();

        /// <summary>
        /// Event raised when value is about to change
        /// </summary>
        private readonly WeakEventSource<BeforeChangeEventArgs<T>> _beforeChangeEventSource = new WeakEventSource<BeforeChangeEventArgs<T>>();

        /// <summary>
        /// Event raised when value has changed
        /// </summary>
        private readonly WeakEventSource<AfterValueChangeEventArgs<T>> _afterValueChangeEventSource = new WeakEventSource<AfterValueChangeEventArgs<T>>();

        /// <summary>
        /// Event raised when value has changed
        /// </summary>
        private readonly WeakEventSource<AfterChangeEventArgs> _afterChangeEventSource = new WeakEventSource<AfterChangeEventArgs>();

        /// <summary>
        /// Event raised when validation status has changed
        /// </summary>
        private readonly EventHandlerWeakEventSource _validationStatusChangedEventSource = new EventHandlerWeakEventSource();

        /// <summary>
        /// Event raised when data errors has changed
        /// </summary>
        private readonly WeakEventSource<DataErrorsChangedEventArgs> _dataErrorsChangedEventSource = new WeakEventSource<DataErrorsChangedEventArgs>();

        /// <summary>
        /// All validators
        /// </summary>
        private readonly List<IValidator<T>> _validators = new List<IValidator<T>>();

        /// <summary>
        /// All errors after active validations
        /// </summary>
        private readonly ChangeableCollection<IChangeableString> _errors = new ChangeableCollection<IChangeableString>();

        /// <summary>
        ///  IChangeables (keyed by reference) that trigger validation after values change
        /// </summary>
        private readonly Dictionary<IChangeable, IChangeable> _afterChangeValidationObjects = new Dictionary<IChangeable, IChangeable>(ReferenceEqualityComparer.Instance);

        /// <summary>
        /// All active notifiers
        /// </summary>
        private readonly List<INotifier<T>> _notifiers = new List<INotifier<T>>();

        /// <summary>
        /// All notifications after active notifications
        /// </summary>
        private readonly List<Notification> _notifications = new List<Notification>();

        /// <summary>
        /// IChangeables (keyed by reference) that trigger notifications after values change
        /// </summary>
        private readonly Dictionary<IChangeable, IChangeable> _afterChangeNotificationObjects = new Dictionary<IChangeable, IChangeable>(ReferenceEqualityComparer.Instance);

        /// <summary>
        /// Event raised when notifications have changed
        /// </summary>
        private readonly EventHandlerWeakEventSource _notificationsChangedEventSource = new EventHandlerWeakEventSource();

        /// <summary>
        /// Single backing flag for both IsEnabled and IsReadonly, which are each other's negation.
        /// It starts enabled, so the Value setter accepts writes.
        /// </summary>
        private bool _enabled = true;

        /// <summary>
        /// Occurs when dirty status has changed.
        /// </summary>
        private readonly WeakEventSource<EventArgs> _dirtStatusChangedEventSource = new WeakEventSource<EventArgs>();

        /// <summary>
        /// Event raised when validation status has changed
        /// </summary>
        private readonly WeakEventSource<ValidationElementStatusChangedEventArgs> _validationElementStatusChangedEventSource = new WeakEventSource<ValidationElementStatusChangedEventArgs>();

        /// <summary>
        /// Event raised when value has changed
        /// </summary>
        private readonly WeakEventSource<ElementChangedEventArgs> _elementChangedEventSource = new WeakEventSource<ElementChangedEventArgs>();

        /// <summary>
        /// Event raised when notifications have changed
        /// </summary>
        private readonly WeakEventSource<NotificationElementStatusChangedEventArgs> _notificationElementStatusChangedEventSource = new WeakEventSource<NotificationElementStatusChangedEventArgs>();

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelProperty{T}"/> class. 
        /// </summary>
        public ViewModelProperty(ViewModelPropertyOptions options = ViewModelPropertyOptions.TrackChanges)
        {
            // The options are fixed for the lifetime of the instance. TrackChanges and
            // NotifyOnTargetUpdated are read from them on each use.
            _options = options;

            // The read-only wrapper is a view over _errors, so Errors reflects every later Clear
            // and Add without being rebuilt.
            _errorsReadOnlyCollection = new ReadOnlyCollection<IChangeableString>(_errors);
            // Any change to the error list raises PropertyChanged for Value, so listeners on Value
            // are told to re-query it even when the value itself is unchanged.
            _errors.AfterChange += (object sender, AfterChangeEventArgs args) => RaisePropertyChanged(nameof(Value));

            // Also a live view. RefreshNotifications clears and refills _notifications in place,
            // and readers see the result through this wrapper.
            _notificationsReadOnlyCollection = new ReadOnlyCollection<Notification>(_notifications);

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelProperty{T}"/> class. 
        /// </summary>
        public ViewModelProperty(T initialValue, ViewModelPropertyOptions options = ViewModelPropertyOptions.TrackChanges) : this(options)
        {
            // Runs after the chained constructor has built the collections. The initial value is
            // therefore validated, raises all value events and, with TrackChanges, becomes the
            // baseline.
            Init(initialValue);
        }

        #endregion

        #region INotifyPropertyChanged


        /// <summary>
        /// Subscriptions are held by _propertyChangedEventSource, and every RaisePropertyChanged
        /// call goes through it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChangedEventSource.Subscribe(value); }
            remove { _propertyChangedEventSource.Unsubscribe(value); }
        }

        /// <summary>
        /// CallerMemberName fills name with the caller's member name when it is omitted. Every call
        /// in this class passes nameof explicitly.
        /// </summary>
        protected void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            _propertyChangedEventSource.Raise(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region IChangeable
        public event EventHandler<BeforeChangeEventArgs<T>> BeforeChange
        {
            add { _beforeChangeEventSource.Subscribe(value); }
            remove { _beforeChangeEventSource.Unsubscribe(value); }
        }

        public event EventHandler<AfterValueChangeEventArgs<T>> AfterValueChange
        {
            add { _afterValueChangeEventSource.Subscribe(value); }
            remove { _afterValueChangeEventSource.Unsubscribe(value); }
    }

        public event EventHandler<AfterChangeEventArgs> AfterChange
        {
            add { _afterChangeEventSource.Subscribe(value); }
            remove { _afterChangeEventSource.Unsubscribe(value); }
        }

        /// <summary>
        /// Raised only when IsValid flips during Validate, not on every validation run.
        /// </summary>
        public event EventHandler ValidationStatusChanged
        {
            add { _validationStatusChangedEventSource.Subscribe(value); }
            remove { _validationStatusChangedEventSource.Unsubscribe(value); }
        }

        /// <summary>
        /// Subscribes to the AfterChange of changeable, so each change there reruns Validate on
        /// this property's own current value. Null throws, and a source that is already present is
        /// ignored, so the handler is never attached twice.
        /// </summary>
        public void AddValidationTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
            {
                throw new ArgumentNullException(nameof(changeable));
            }

            // Trigger sources are keyed by reference, so distinct objects are tracked separately
            // even when they compare equal or share a hash code.
            if (_afterChangeValidationObjects.ContainsKey(changeable))
            {
                return;
            }

            changeable.AfterChange += Changeable_ValidationAfterChange;

            _afterChangeValidationObjects.Add(changeable, changeable);
        }

        /// <summary>
        /// Fluent bulk registration that returns this. A null element passes the
        /// HasValidationTriggerSource check, which answers false for null, and then throws
        /// ArgumentNullException from AddValidationTriggerSource. Elements before it stay
        /// registered.
        /// </summary>
        public IValidable ValidateAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var s in changeables)
            {
                if (!HasValidationTriggerSource(s))
                {
                    AddValidationTriggerSource(s);
                }
            }

            return this;
        }

        /// <summary>
        /// Detaches the handler and forgets the source. Unknown sources are ignored; null throws.
        /// </summary>
        public void RemoveValidationTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
            {
                throw new ArgumentNullException(nameof(changeable));
            }

            if (!_afterChangeValidationObjects.ContainsKey(changeable))
            {
                return;
            }

            changeable.AfterChange -= Changeable_ValidationAfterChange;

            _afterChangeValidationObjects.Remove(changeable);
        }

        /// <summary>
        /// The sender and args are ignored. The revalidation always uses _value.
        /// </summary>
        private void Changeable_ValidationAfterChange(object sender, AfterChangeEventArgs e)
        {
            Validate();
        }

        /// <summary>
        /// Unlike the add path, a null element is skipped silently, because
        /// HasValidationTriggerSource returns false for null.
        /// </summary>
        public IValidable RemoveValidateAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var vi in changeables)
            {
                if (HasValidationTriggerSource(vi))
                {
                    RemoveValidationTriggerSource(vi);
                }
            }

            return this;
        }

        public bool HasValidationTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
            {
                return false;
            }

            return _afterChangeValidationObjects.ContainsKey(changeable);
        }

        /// <summary>
        /// Keys and values are the same objects. The dictionary only serves as a reference-keyed
        /// set.
        /// </summary>
        public IEnumerable<IChangeable> ValidationTriggerSources => _afterChangeValidationObjects.Values;

        #endregion
        #region IChangeable<T>
        public virtual T Value
        {
            get
            {
                return _value;
            }
            set
            {
                // A write that equals the current value by EqualityComparer<T>.Default, or any
                // write while read-only, stores nothing and raises no value events. With
                // NotifyOnTargetUpdated, PropertyChanged is still raised so listeners can read
                // back the stored value.
                if (EqualityComparer<T>.Default.Equals(value, _value) || IsReadonly)
                {
                    if (_options.HasFlag(ViewModelPropertyOptions.NotifyOnTargetUpdated))
                    {
                        RaisePropertyChanged(nameof(Value));
                    }

                    return;
                }

                // A real change requests every event kind. SetValue then also raises the
                // dirty-status events.
                SetValue(value, ValueChangeEvents.All);
            }
        }

        /// <summary>
        /// Stores the value with the Default events (none), also when it is equal or the property
        /// is read-only.
        /// </summary>
        public void SetValue(T value) => SetValue(value, ValueChangeEvents.Default);

        /// <summary>
        /// Passes a null change context. Neither equality nor IsReadonly is checked on this path.
        /// RaiseIsDirtyChanged follows even when a BeforeChange handler cancelled the store.
        /// </summary>
        public void SetValue(T value, ValueChangeEvents eventsToRaise)
        {
            InternalSetValue(value, null, eventsToRaise);
            RaiseIsDirtyChanged();
        }

        /// <summary>
        /// Same as the two-argument overload, except that changeContext is handed to the
        /// BeforeChange and after-change event args.
        /// </summary>
        public void SetValue(T value, object changeContext, ValueChangeEvents eventsToRaise)
        {
            InternalSetValue(value, changeContext, eventsToRaise);
            RaiseIsDirtyChanged();
        }

        private void InternalSetValue(T value, object changeContext, ValueChangeEvents eventsToRaise)
        {
            // Handlers can veto or rewrite the incoming value only when the BeforeChange flag is
            // requested.
            if (eventsToRaise.HasFlag(ValueChangeEvents.BeforeChange))
            {
                var args = new BeforeChangeEventArgs<T>(value, changeContext);

                _beforeChangeEventSource.Raise(this, args);

                // A cancelled change keeps the old value and skips validation, notifications and
                // all after-change events. PropertyChanged for Value is still raised so the source
                // that offered the rejected value can read back the kept one.
                if (args.CancelChange)
                {
                    RaisePropertyChanged(nameof(Value));
                    return;
                }

                // The stored value is whatever NewValue holds after the handlers have run.
                value = args.NewValue;
            }

            _value = value;

            Validate();

            // Rebuilt for every stored value, so the notifications describe the new _value rather
            // than the previous one.
            RefreshNotifications();

            // Raised after validation and notifications, so a listener that reads Value also sees
            // the matching Errors and Notifications.
            RaisePropertyChanged(nameof(Value));

            if (eventsToRaise.HasFlag(ValueChangeEvents.AfterChange))
            {
                // One args instance, carrying the stored value after any BeforeChange
                // substitution, is passed first to AfterChange subscribers and then to
                // AfterValueChange subscribers.
                var args = new AfterValueChangeEventArgs<T>(_value, changeContext);
                _afterChangeEventSource.Raise(this, args);
                _afterValueChangeEventSource.Raise(this, args);
            }

            if (eventsToRaise.HasFlag(ValueChangeEvents.ElementChange))
            {
                // ElementChanged carries this property itself rather than the value.
                _elementChangedEventSource.Raise(this, new ElementChangedEventArgs(this));
            }
        }

        #endregion

        #region INotifyDataErrorInfo
        /// <summary>
        /// Returns the first error for the name Value, which is null when there are no errors. Any
        /// other column name yields null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName != nameof(Value))
                {
                    return null;
                }

                return Error;
            }
        }

        /// <summary>
        /// Null when there are no errors. Otherwise it is the Value of the first error, taken in
        /// validator order.
        /// </summary>
        public string Error => Errors.FirstOrDefault()?.Value;

        public bool HasErrors => _errors.Any();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            add { _dataErrorsChangedEventSource.Subscribe(value); }
            remove { _dataErrorsChangedEventSource.Unsubscribe(value); }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            if (nameof(Value) != propertyName)
            {
                return null;
            }

            return _errors.Skip(1);
        }


        #endregion

        #region IValidable
        /// <summary>
        /// Adding revalidates at once, so Errors and IsValid reflect the new validator before this
        /// returns. Duplicates are detected by List.Contains, which uses the validator's Equals.
        /// _notificationsHalted may change here, but notifications are only rebuilt on the next
        /// RefreshNotifications call.
        /// </summary>
        public void AddValidator(IValidator<T> validator)
        {
            if (validator == null)
            {
                throw new ArgumentNullException(nameof(validator));
            }

            if (HasValidator(validator))
            {
                return;
            }

            _validators.Add(validator);

            Validate();
        }

        /// <summary>
        /// Removing also revalidates, which can clear errors and reset a halt caused by that
        /// validator. The notification list itself waits for the next RefreshNotifications call.
        /// </summary>
        public void RemoveValidator(IValidator<T> validator)
        {
            if (validator == null)
            {
                throw new ArgumentNullException(nameof(validator));
            }

            if (!HasValidator(validator))
            {
                return;
            }

            _validators.Remove(validator);

            Validate();
        }

        public bool HasValidator(IValidator<T> validator)
        {
            if (validator == null)
            {
                return false;
            }

            return _validators.Contains(validator);
        }

        /// <summary>
        /// Rebuilds _errors from scratch against _value and returns the new validity. It also
        /// decides _notificationsHalted for the next RefreshNotifications.
        /// </summary>
        public bool Validate()
        {
            // The old validity and a copy of the old errors are taken before clearing, so the
            // checks below can tell whether anything actually changed.
            var oldIsValid = IsValid;

            var oldErrors = _errors.ToArray();

            _errors.Clear();
            // The halt is recomputed on every run, so it lasts only while a halting validator
            // still reports errors.
            _notificationsHalted = false;


            foreach (IValidator<T> validator in _validators)
            {
                // Validators run in the order they were added. That order matters, because an
                // earlier validator's OnErrorBehavior can cut off later ones.
                var validationResult = validator.MultiValidate(_value);

                if (validationResult == null)
                {
                    continue;
                }

                // Null entries and errors already collected (by Equals) are dropped, so the same
                // error reported by two validators appears once.
                var valueErrors = validationResult.Where(x => x != null && !_errors.Contains(x)).ToList();

                // A validator whose results were only nulls or duplicates counts as passing, so
                // its OnErrorBehavior cannot stop the loop.
                if (valueErrors.Any())
                {
                    valueErrors.ForEach(x => _errors.Add(x));

                    // The halting validator's own errors are kept. Later validators are skipped,
                    // and every notifier is skipped on the next refresh.
                    if (validator.OnErrorBehavior == OnErrorBehavior.ValidateOwnAndHaltNotification)
                    {
                        _notificationsHalted = true;
                        break;
                    }

                    // Stops further validators but leaves notifications running. Any other
                    // behavior goes on to the next validator.
                    if (validator.OnErrorBehavior == OnErrorBehavior.StopValidation)
                    {
                        break;
                    }
                }
            }

            // These four are raised on every run, whether or not anything changed.
            RaisePropertyChanged(nameof(Errors));
            RaisePropertyChanged(nameof(IsValid));
            RaisePropertyChanged(nameof(Error));
            RaisePropertyChanged(nameof(HasErrors));

            // IsValid also reads NotificationHighestSeverity. At this point that reflects the
            // notifications from the last RefreshNotifications call.
            var newIsValid = IsValid;

            var propertyChanged = false;

            if (oldIsValid != newIsValid)
            {
                _validationStatusChangedEventSource.Raise(this, EventArgs.Empty);
                _validationElementStatusChangedEventSource.Raise(this, new ValidationElementStatusChangedEventArgs(this));
                propertyChanged = true;
            }

            // Neither array holds duplicates, so this compares the two sets. Example: old [A, B]
            // and new [B, A] have equal counts and every old error is still present, so no
            // ErrorsChanged is raised. Old [A] and new [A, C] differ in count, so ErrorsChanged is
            // raised.
            if (oldErrors.Length != _errors.Count || !oldErrors.All(_errors.Contains))
            {
                _dataErrorsChangedEventSource.Raise(this, new DataErrorsChangedEventArgs(nameof(Value)));
                propertyChanged = true;
            }

            // A single PropertyChanged for Value follows when either check fired.
            if (propertyChanged)
            {
                RaisePropertyChanged(nameof(Value));
            }

            return newIsValid;
        }

        /// <summary>
        /// Checks a candidate value without storing it. This method leaves _errors,
        /// _notificationsHalted and every event source untouched.
        /// </summary>
        public IEnumerable<IChangeableString> ValidateValue(T value)
        {
            var errors = new HashSet<IChangeableString>();

            foreach (IValidator<T> validator in _validators)
            {
                var validationResult = validator.MultiValidate(value);

                if (validationResult == null)
                {
                    continue;
                }

                var valueErrors = validationResult.Where(x => x != null && !errors.Contains(x)).ToList();

                if (valueErrors.Any())
                {
                    valueErrors.ForEach(x => errors.Add(x));

                    // Every behavior other than ContinueValidation ends the loop here.
                    if (validator.OnErrorBehavior != OnErrorBehavior.ContinueValidation)
                    {
                        break;
                    }
                }
            }

            // The result holds no duplicates and is empty when every validator passes.
            return errors;
        }

        public IEnumerable<IChangeableString> Errors => _errorsReadOnlyCollection;

        /// <summary>
        /// Valid requires no errors and no notification whose severity compares at or above Error.
        /// With no notifications, the highest severity reads as Info.
        /// </summary>
        public bool IsValid => !Errors.Any() && NotificationHighestSeverity < NotificationSeverity.Error;

        #endregion

        #region INotifiable


        /// <summary>
        /// Adding rebuilds notifications at once. While a halting validator has errors, the new
        /// notifier still does not run.
        /// </summary>
        public void AddNotifier(INotifier<T> notifier)
        {
            if (notifier == null)
            {
                throw new ArgumentNullException(nameof(notifier));
            }

            if (HasNotifier(notifier))
            {
                return;
            }

            _notifiers.Add(notifier);

            RefreshNotifications();
        }

        public void RemoveNotifier(INotifier<T> notifier)
        {
            if (notifier == null)
            {
                throw new ArgumentNullException(nameof(notifier));
            }

            if (!HasNotifier(notifier))
            {
                return;
            }

            _notifiers.Remove(notifier);

            RefreshNotifications();
        }

        /// <summary>
        /// Contains matches by the notifier's Equals, as HasValidator does for validators.
        /// </summary>
        public bool HasNotifier(INotifier<T> notifier)
        {
            if (notifier == null)
            {
                return false;
            }

            return _notifiers.Contains(notifier);
        }

        /// <summary>
        /// Rebuilds _notifications from the notifiers in insertion order, or from none while
        /// _notificationsHalted is set, and returns the resulting count.
        /// </summary>
        public int RefreshNotifications()
        {
            _notifications.Clear();

            foreach (var notifier in _notificationsHalted ? Enumerable.Empty<INotifier<T>>() : _notifiers)
            {
                // A null result from a notifier is skipped. Null entries and notifications already
                // collected are dropped.
                var newNotifications = notifier.CheckNotifications(_value)?.Where(n => n != null && !_notifications.Contains(n)).ToArray();

                if (newNotifications != null && newNotifications.Length > 0)
                {
                    _notifications.AddRange(newNotifications);
                }
            }

            // IsValid is announced because it depends on the notification severity. These four and
            // both events fire on every call, even when the list comes out the same.
            RaisePropertyChanged(nameof(IsValid));
            RaisePropertyChanged(nameof(Notifications));
            RaisePropertyChanged(nameof(NotificationCount));
            RaisePropertyChanged(nameof(NotificationHighestSeverity));

            _notificationsChangedEventSource.Raise(this, EventArgs.Empty);
            _notificationElementStatusChangedEventSource.Raise(this, new NotificationElementStatusChangedEventArgs(this));

            return NotificationCount;
        }

        public IEnumerable<Notification> Notifications => _notificationsReadOnlyCollection;

        public int NotificationCount => _notificationsReadOnlyCollection.Count;

        /// <summary>
        /// An empty list reads as Info instead of calling Max, which throws on an empty sequence of
        /// a value type.
        /// </summary>
        public NotificationSeverity NotificationHighestSeverity => _notificationsReadOnlyCollection.Count == 0 ? NotificationSeverity.Info : _notificationsReadOnlyCollection.Max(n => n.Severity);

        public event EventHandler NotificationsChanged
        {
            add { _notificationsChangedEventSource.Subscribe(value); }
            remove { _notificationsChangedEventSource.Unsubscribe(value); }
        }

        /// <summary>
        /// Mirrors AddValidationTriggerSource: each AfterChange of changeable reruns
        /// RefreshNotifications. Null throws and duplicates are ignored.
        /// </summary>
        public void AddNotificationTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
            {
                throw new ArgumentNullException(nameof(changeable));
            }

            if (_afterChangeNotificationObjects.ContainsKey(changeable))
            {
                return;
            }

            changeable.AfterChange += Changeable_NotificationAfterChange;
            _afterChangeNotificationObjects.Add(changeable, changeable);
        }

        /// <summary>
        /// Only notifications are rebuilt. The errors and _notificationsHalted keep what the last
        /// Validate left.
        /// </summary>
        private void Changeable_NotificationAfterChange(object sender, AfterChangeEventArgs e)
        {
            RefreshNotifications();
        }

        /// <summary>
        /// A null element throws from AddNotificationTriggerSource after the earlier elements were
        /// registered.
        /// </summary>
        public INotifiable NotifyAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var s in changeables)
            {
                if (!HasNotificationTriggerSource(s))
                {
                    AddNotificationTriggerSource(s);
                }
            }

            return this;
        }

        public void RemoveNotificationTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
            {
                throw new ArgumentNullException(nameof(changeable));
            }

            if (!_afterChangeNotificationObjects.ContainsKey(changeable))
            {
                return;
            }

            changeable.AfterChange -= Changeable_NotificationAfterChange;
            _afterChangeNotificationObjects.Remove(changeable);
        }
        /// <summary>
        /// Null elements are skipped silently, because HasNotificationTriggerSource returns false
        /// for null.
        /// </summary>
        public INotifiable RemoveNotifyAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var Changeable in changeables)
            {
                if (HasNotificationTriggerSource(Changeable))
                {
                    RemoveNotificationTriggerSource(Changeable);
                }
            }

            return this;
        }
        public bool HasNotificationTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
            {
                return false;
            }

            return _afterChangeNotificationObjects.ContainsKey(changeable);
        }

        public IEnumerable<IChangeable> NotificationTriggerSources => _afterChangeNotificationObjects.Values;

        #endregion

        #region IEditable
        /// <summary>
        /// Untyped access goes through the typed Value, so the equality and read-only checks still
        /// apply to writes.
        /// </summary>
        object IViewModelProperty.Value
        {
            get { return Value; }
            set { Value = ConvertValue(value); }
        }

        /// <summary>
        /// Converts with the current culture, so text such as "1,5" converts differently to a
        /// double depending on the decimal separator. Example with T int: "42" gives 42, and "4x"
        /// raises FormatException, which is rethrown wrapped. Cast, format and overflow failures
        /// become ApplicationException carrying the original exception.
        /// </summary>
        private static T ConvertValue(object value)
        {
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.CurrentCulture);
            }
            catch (InvalidCastException exception)
            {
                throw new ApplicationException($"Unable to change value {value} ty type {typeof(T)}", exception);
            }
            catch (FormatException exception)
            {
                throw new ApplicationException($"Unable to change value {value} ty type {typeof(T)}", exception);
            }
            catch (OverflowException exception)
            {
                throw new ApplicationException($"Unable to change value {value} ty type {typeof(T)}", exception);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get { return _enabled; }
            set
            {
                // Setting the current state does nothing. Otherwise both IsEnabled and IsReadonly
                // are announced, because they share _enabled.
                if (value == _enabled)
                {
                    return;
                }

                _enabled = value;

                RaisePropertyChanged(nameof(IsEnabled));
                RaisePropertyChanged(nameof(IsReadonly));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is readonly.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is readonly; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadonly
        {
            get { return !_enabled; }
            set
            {
                // Proceeds only when the requested read-only state differs from the current one,
                // which is the case exactly when value equals _enabled. Example: while enabled,
                // setting true sets _enabled to false; setting false returns early.
                if (value != _enabled)
                {
                    return;
                }

                _enabled = !value;
                RaisePropertyChanged(nameof(IsEnabled));
                RaisePropertyChanged(nameof(IsReadonly));
            }
        }

        private ICommand _clearCommand;
        public ICommand ClearCommand
        {
            // Created on first access and reused afterwards. It is built from Clear and a
            // condition on IsEnabled.
            get { return _clearCommand ?? (_clearCommand = new RelayCommand(Clear, () => IsEnabled)); }
        }

        /// <summary>
        /// Throws when read-only, unlike the Value setter, which silently ignores the write. It
        /// assigns default(T) through the Value setter, so a value that is already default raises
        /// no change events.
        /// </summary>
        public void Clear()
        {
            if (IsReadonly)
            {
                throw new InvalidOperationException("Instance is ReadOnly and cannot change value");
            }

            Value = default(T);
        }

        public static implicit operator T(ViewModelProperty<T> p)
        {
            // A null property converts to default(T) instead of throwing.
            return p == null ? default(T) : p.ToT();
        }

        public T ToT()
        {
            return Value;
        }

        #endregion

        #region ITrackable

        private bool TrackingEnabled
        {
            get { return _options.HasFlag(ViewModelPropertyOptions.TrackChanges); }
        }

        /// <summary>
        /// The setter is private, so only Init and Accept move the baseline, and each move is
        /// announced.
        /// </summary>
        public T InitialValue
        {
            get { return _initialValue; }
            private set
            {
                _initialValue = value;
                RaisePropertyChanged(nameof(InitialValue));
            }
        }

        /// <summary>
        /// The value is stored with all events even without TrackChanges. Only the baseline update
        /// and the dirty events are skipped then.
        /// </summary>
        public void Init(T value, object initContext = null)
        {
            InternalSetValue(value, initContext, ValueChangeEvents.All);

            if (!TrackingEnabled)
            {
                return;
            }

            InitialValue = value;
            RaiseIsDirtyChanged();
        }

        /// <summary>
        /// Raised after every tracked write without comparing the old and new dirty state, so
        /// listeners can get the event when IsDirty did not change.
        /// </summary>
        private void RaiseIsDirtyChanged()
        {
            if (!TrackingEnabled)
            {
                return;
            }

            _dirtStatusChangedEventSource.Raise(this, EventArgs.Empty);
            _propertyChangedEventSource.Raise(this, new PropertyChangedEventArgs(nameof(IsDirty)));
        }

        public bool IsDirty
        {
            // EqualityComparer<T>.Default is used, so any T can be compared, including plain
            // classes. Two nulls compare equal. Without TrackChanges this is always false.
            get { return _options.HasFlag(ViewModelPropertyOptions.TrackChanges) && !EqualityComparer<T>.Default.Equals(Value, _initialValue); }
        }

        #endregion

        #region IValidationElement

        // Occurs when element's valid status has changed
        public event EventHandler<ValidationElementStatusChangedEventArgs> ValidationElementStatusChanged
        {
            add { _validationElementStatusChangedEventSource.Subscribe(value); }
            remove { _validationElementStatusChangedEventSource.Unsubscribe(value); }
        }

        #endregion

        #region IChangeableElement

        // Occurs when element value has changed
        public event EventHandler<ElementChangedEventArgs> ElementChanged
        {
            add { _elementChangedEventSource.Subscribe(value); }
            remove { _elementChangedEventSource.Unsubscribe(value); }
        }

        #endregion

        #region INotificationElement

        /// <summary>
        /// Occurs when a notification has changed
        /// </summary>
        public event EventHandler<NotificationElementStatusChangedEventArgs> NotificationElementStatusChanged
        {
            add { _notificationElementStatusChangedEventSource.Subscribe(value); }
            remove { _notificationElementStatusChangedEventSource.Unsubscribe(value); }
        }

        #endregion

        #region IViewModelProperty
        /// <summary>
        /// Raised through RaiseIsDirtyChanged, and only when TrackChanges is set.
        /// </summary>
        public event EventHandler<EventArgs> DirtyStatusChanged
        {
            add { _dirtStatusChangedEventSource.Subscribe(value); }
            remove { _dirtStatusChangedEventSource.Unsubscribe(value); }
        }

        /// <summary>
        /// Makes the current value the new baseline, so IsDirty reads false until the next change.
        /// </summary>
        public void Accept()
        {
            if (!TrackingEnabled)
            {
                return;
            }

            InitialValue = Value;
            RaiseIsDirtyChanged();
        }

        /// <summary>
        /// Restores the baseline through SetValue with only the AfterChange flag, which bypasses
        /// IsReadonly and the equality check of the Value setter. Validation and notifications
        /// rerun for the restored value.
        /// </summary>
        public void Rollback()
        {
            if (!TrackingEnabled)
            {
                return;
            }

            SetValue(InitialValue, ValueChangeEvents.AfterChange);

        }
        #endregion

        #region Dispose

        /// <summary>
        /// Later calls do nothing once _disposedValue is set. The trigger sources are copied with
        /// ToArray, so the removal loop does not walk the dictionaries it edits.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _notifications.Clear();
                    _notifiers.Clear();
                    RemoveNotifyAfterChangeOf(_afterChangeNotificationObjects.Values.ToArray());
                    _validators.Clear();
                    RemoveValidateAfterChangeOf(_afterChangeValidationObjects.Values.ToArray());
                }

                _disposedValue = true;
            }
        }

        /// <summary>
        /// Passes disposing as true, so the trigger-source handlers are detached and the validators
        /// and notifiers are cleared.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
