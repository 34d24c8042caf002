using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.Engine.ViewModels
{
    /// <summary>
    /// Base of the screen models whose validity and notifications are gathered from their
    /// fields and child models. The model is valid while every added validable is valid and no
    /// notification is an error. Errors of a validation result that pass Filter are shown as
    /// notifications, translated through the model's translation.
    /// </summary>
    public abstract class HubValidableModel : ViewModel, IValidable, INotifiable, IErrorFilterable, IChangeableElement
    {
        private readonly NotificationHub _notificationHub = new NotificationHub();
        private readonly List<IValidable> _validables = new List<IValidable>();
        private readonly Dictionary<IChangeable, IChangeable> _afterChangeValidationObjects = new Dictionary<IChangeable, IChangeable>(ReferenceEqualityComparer.Instance);
        private readonly List<Notification> _resultNotifications = new List<Notification>();
        private readonly Translation _translation;
        private bool _isDisposed;

        /// <summary>
        /// The events a screen model raises when it replaces the values of its fields, unless the
        /// caller names others.
        /// </summary>
        protected const ValueChangeEvents DefaultRaisedValueChangeEvents = ValueChangeEvents.Default;

        /// <summary>
        /// A model that logs nothing (AWICC's dynamic test points are built by hand, with no logger).
        /// </summary>
        protected HubValidableModel() : this(NullLogger.Instance)
        {
        }

        protected HubValidableModel(ILogger logger, Translation translation = null, Func<ValidationError, bool> resultFilter = null)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _translation = translation;
            Filter = resultFilter ?? (_ => true);

            _notificationHub.NotificationsChanged += NotificationHub_NotificationsChanged;
            _notificationHub.NotificationElementStatusChanged += NotificationHub_NotificationElementStatusChanged;
            _notificationHub.ElementChanged += Child_ElementChanged;
        }

        protected ILogger Logger { get; }

        public Func<ValidationError, bool> Filter { get; }

        #region Validation

        public virtual bool IsValid => _validables.All(v => v.IsValid) && NotificationHighestSeverity < NotificationSeverity.Error;

        public IEnumerable<IChangeableString> Errors => _validables.SelectMany(v => v.Errors).ToArray();

        public IEnumerable<IChangeable> ValidationTriggerSources => _afterChangeValidationObjects.Values;

        public event EventHandler ValidationStatusChanged;

        public event EventHandler<ValidationElementStatusChangedEventArgs> ValidationElementStatusChanged;

        public event EventHandler<ElementChangedEventArgs> ElementChanged;

        /// <summary>Validates every added validable and reports whether the model is valid.</summary>
        public bool Validate()
        {
            foreach (var validable in _validables.ToArray())
            {
                validable.Validate();
            }

            RaiseValidationStatusChanged();
            return IsValid;
        }

        public Task<bool> ValidateDataAsync() => ValidateDataAsync(CancellationToken.None);

        /// <summary>
        /// Validates the added validables: child models check their data again, the others
        /// validate their values.
        /// </summary>
        public virtual async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            foreach (var validable in _validables.ToArray())
            {
                if (validable is HubValidableModel model)
                {
                    await model.ValidateDataAsync(cancellationToken).ConfigureAwait(true);
                }
                else
                {
                    validable.Validate();
                }
            }

            RaiseValidationStatusChanged();
            return IsValid;
        }

        /// <summary>
        /// Tells the listeners that the validity may have changed; IsValid is read by them, not
        /// here, so a derived IsValid is never read before its fields are set.
        /// </summary>
        protected void RaiseValidationStatusChanged()
        {
            ValidationStatusChanged?.Invoke(this, EventArgs.Empty);
            RaisePropertyChanged(nameof(IsValid));
            RaisePropertyChanged(nameof(Errors));
        }

        public void AddValidables(params IValidable[] validables)
        {
            AddValidableElements(validables);
        }

        public void RemoveValidables(params IValidable[] validables)
        {
            RemoveValidableElements(validables);
        }

        public void AddValidableElements(IEnumerable<IValidable> validables)
        {
            foreach (var validable in validables.Where(v => v != null && !_validables.Contains(v)))
            {
                _validables.Add(validable);
                validable.ValidationStatusChanged += Validable_ValidationStatusChanged;
                validable.ValidationElementStatusChanged += Validable_ValidationElementStatusChanged;
                validable.ElementChanged += Child_ElementChanged;
            }

            RaiseValidationStatusChanged();
        }

        public void RemoveValidableElements(IEnumerable<IValidable> validables)
        {
            foreach (var validable in validables.Where(v => v != null && _validables.Contains(v)).ToArray())
            {
                _validables.Remove(validable);
                validable.ValidationStatusChanged -= Validable_ValidationStatusChanged;
                validable.ValidationElementStatusChanged -= Validable_ValidationElementStatusChanged;
                validable.ElementChanged -= Child_ElementChanged;
            }

            RaiseValidationStatusChanged();
        }

        public bool HasValidable(IValidable validable) => validable != null && _validables.Contains(validable);

        private void Validable_ValidationStatusChanged(object sender, EventArgs e)
        {
            if (sender is IValidable validable)
            {
                ValidationElementStatusChanged?.Invoke(this, new ValidationElementStatusChangedEventArgs(validable).IncludeElements(this));
            }

            RaiseValidationStatusChanged();
        }

        private void Validable_ValidationElementStatusChanged(object sender, ValidationElementStatusChangedEventArgs e)
        {
            ValidationElementStatusChanged?.Invoke(this, e.IncludeElements(this));
        }

        private void Child_ElementChanged(object sender, ElementChangedEventArgs e)
        {
            ElementChanged?.Invoke(this, e.IncludeElements(this));
        }

        public void AddValidationTriggerSource(IChangeable changeable)
        {
            if (changeable == null || _afterChangeValidationObjects.ContainsKey(changeable))
            {
                return;
            }

            changeable.AfterChange += ValidationTrigger_AfterChange;
            _afterChangeValidationObjects.Add(changeable, changeable);
        }

        public void RemoveValidationTriggerSource(IChangeable changeable)
        {
            if (changeable == null || !_afterChangeValidationObjects.Remove(changeable))
            {
                return;
            }

            changeable.AfterChange -= ValidationTrigger_AfterChange;
        }

        public IValidable ValidateAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var changeable in changeables)
            {
                AddValidationTriggerSource(changeable);
            }

            return this;
        }

        public IValidable RemoveValidateAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var changeable in changeables)
            {
                RemoveValidationTriggerSource(changeable);
            }

            return this;
        }

        public bool HasValidationTriggerSource(IChangeable changeable)
            => changeable != null && _afterChangeValidationObjects.ContainsKey(changeable);

        private void ValidationTrigger_AfterChange(object sender, AfterChangeEventArgs e)
        {
            Validate();
        }

        #endregion

        #region Notifications

        public IEnumerable<Notification> Notifications => _notificationHub.Notifications;

        public int NotificationCount => _notificationHub.NotificationCount;

        public NotificationSeverity NotificationHighestSeverity => _notificationHub.NotificationHighestSeverity;

        public IEnumerable<IChangeable> NotificationTriggerSources => _notificationHub.NotificationTriggerSources;

        public event EventHandler NotificationsChanged;

        public event EventHandler<NotificationElementStatusChangedEventArgs> NotificationElementStatusChanged;

        public int RefreshNotifications() => _notificationHub.RefreshNotifications();

        public void AddNotificationTriggerSource(IChangeable changeable) => _notificationHub.AddNotificationTriggerSource(changeable);

        public void RemoveNotificationTriggerSource(IChangeable changeable) => _notificationHub.RemoveNotificationTriggerSource(changeable);

        public INotifiable NotifyAfterChangeOf(params IChangeable[] changeables)
        {
            _notificationHub.NotifyAfterChangeOf(changeables);
            return this;
        }

        public INotifiable RemoveNotifyAfterChangeOf(params IChangeable[] changeables)
        {
            _notificationHub.RemoveNotifyAfterChangeOf(changeables);
            return this;
        }

        public bool HasNotificationTriggerSource(IChangeable changeable) => _notificationHub.HasNotificationTriggerSource(changeable);

        public void AddNotifiables(params INotifiable[] notifiables)
        {
            _notificationHub.AddNotifiable(notifiables.Where(n => n != null).ToArray());
        }

        public void RemoveNotifiables(params INotifiable[] notifiables)
        {
            _notificationHub.RemoveNotifiable(notifiables.Where(n => n != null).ToArray());
        }

        public void AddManualNotification(Notification notification) => _notificationHub.AddManualNotification(notification);

        public void AddManualNotification(IChangeableString message, NotificationSeverity severity = NotificationSeverity.Info)
            => _notificationHub.AddManualNotification(message, severity);

        public void AddManualNotification(string message, NotificationSeverity severity = NotificationSeverity.Info)
            => _notificationHub.AddManualNotification(message, severity);

        public bool RemoveManualNotification(Notification notification) => _notificationHub.RemoveManualNotification(notification);

        public bool RemoveManualNotification(IChangeableString message, NotificationSeverity severity = NotificationSeverity.Info)
            => _notificationHub.RemoveManualNotification(message, severity);

        /// <summary>Removes every manual notification, those of registered results included.</summary>
        public void ClearManualNotifications()
        {
            _resultNotifications.Clear();
            _notificationHub.ClearManualNotifications();
        }

        /// <summary>Replaces the notifications of the last registered result with the errors of this one.</summary>
        public void RegisterNotifiedResult(IValidationState validationState)
        {
            _notificationHub.RemoveManualNotifications(_resultNotifications.ToArray());
            _resultNotifications.Clear();
            AppendNotifiedResult(validationState);
        }

        public bool RegisterNotifiedResult<T>(Result<T, IValidationState> result)
        {
            RegisterNotifiedResult(result.IsFailure ? result.Error : null);
            return result.IsSuccess;
        }

        /// <summary>Adds the errors of the state that pass Filter as notifications; a null state adds none.</summary>
        public void AppendNotifiedResult(IValidationState validationState)
        {
            var notifications = validationState == null
                ? Array.Empty<Notification>()
                : validationState.ToErrors().Where(Filter).Select(e => e.ToNotification(_translation)).ToArray();
            _resultNotifications.AddRange(notifications);
            _notificationHub.AddManualNotifications(notifications);
        }

        public bool AppendNotifiedResult<T>(Result<T, IValidationState> result)
        {
            AppendNotifiedResult(result.IsFailure ? result.Error : null);
            return result.IsSuccess;
        }

        private void NotificationHub_NotificationsChanged(object sender, EventArgs e)
        {
            NotificationsChanged?.Invoke(this, EventArgs.Empty);
            RaisePropertyChanged(nameof(Notifications));
            RaisePropertyChanged(nameof(NotificationCount));
            RaisePropertyChanged(nameof(NotificationHighestSeverity));
            RaiseValidationStatusChanged();
        }

        private void NotificationHub_NotificationElementStatusChanged(object sender, NotificationElementStatusChangedEventArgs e)
        {
            NotificationElementStatusChanged?.Invoke(this, e.IncludeElements(this));
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidableElements(_validables.ToArray());
                    RemoveValidateAfterChangeOf(_afterChangeValidationObjects.Values.ToArray());
                    _notificationHub.NotificationsChanged -= NotificationHub_NotificationsChanged;
                    _notificationHub.NotificationElementStatusChanged -= NotificationHub_NotificationElementStatusChanged;
                    _notificationHub.ElementChanged -= Child_ElementChanged;
                    _notificationHub.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
