/*
 * Merges the notifications of several child INotifiable objects with a locally held list of manual
 * notifications into one combined list, count and highest severity. Children are subscribed to on
 * add and unsubscribed on remove; their change events either trigger re-aggregation or are
 * re-raised by the hub. Separately registered IChangeable objects trigger a full refresh after
 * each change. Every path that alters children or manual notifications ends in
 * AggregateNotifications, which recomputes the combined state and then raises NotificationsChanged
 * and PropertyChanged. Dispose detaches from all children and trigger sources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    /// <summary>
    /// This is a default implementer of <see cref="INotifiable"/>.
    /// </summary>
    public class NotificationHub : INotifiable, IChangeableElement, INotifyPropertyChanged, IDisposable
    {
        #region Private Fields

        private bool _disposedValue;
        /// <summary>
        /// Each changeable is stored as both key and value, so the Values collection can be exposed
        /// directly as NotificationTriggerSources.
        /// </summary>
        private readonly Dictionary<IChangeable, IChangeable> _afterChangeObjects = new Dictionary<IChangeable, IChangeable>(ReferenceEqualityComparer.Instance);
        private readonly List<INotifiable> _notifiables = new List<INotifiable>();
        /// <summary>
        /// Duplicate checks on this list use List.Contains, so they rely on Notification's own
        /// equality rather than on reference identity.
        /// </summary>
        private List<Notification> _manualNotifications = new List<Notification>();

        #region Event Sources

        private readonly EventHandlerWeakEventSource _notificationStatusChangedEventSource = new EventHandlerWeakEventSource();
        private readonly WeakEventSource<ElementChangedEventArgs> _elementChangedEventSource = new WeakEventSource<ElementChangedEventArgs>();
        private readonly PropertyChangedWeakEventSource _propertyChangedEventSource = new PropertyChangedWeakEventSource();
        private readonly WeakEventSource<NotificationElementStatusChangedEventArgs> _notificationElementStatusChangedEventSource = new WeakEventSource<NotificationElementStatusChangedEventArgs>();

        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// An empty call is allowed and still runs a refresh, which sets NotificationCount to 0 and
        /// NotificationHighestSeverity to Info. A null array throws.
        /// </summary>
        public NotificationHub(params INotifiable[] notifiables)
        {
            if (notifiables == null)
                throw new ArgumentNullException(nameof(notifiables));
            AddNotifiable(notifiables);
        }

        #endregion

        #region INotifiable

        public IEnumerable<Notification> Notifications { get; private set; } = Enumerable.Empty<Notification>();
        public IReadOnlyCollection<INotifiable> Notifiables { get { return _notifiables; } }
        public IEnumerable<IChangeable> NotificationTriggerSources => _afterChangeObjects.Values;

        #region Notifiable Management

        /// <summary>
        /// Children already present are skipped, so the handlers are never attached twice.
        /// RefreshNotifications runs even when nothing new was added.
        /// </summary>
        public void AddNotifiable(params INotifiable[] notifiables)
        {
            foreach (INotifiable nH in notifiables)
                if (!HasNotifiable(nH))
                {
                    _notifiables.Add(nH);
                    nH.NotificationsChanged += Notifiable_NotificationsChanged;
                    nH.NotificationElementStatusChanged += Notifiable_NotificationElementStatusChanged;
                    nH.ElementChanged += Notifiable_ElementChanged;
                }
            RefreshNotifications();
        }

        /// <summary>
        /// The event is re-raised with the hub as sender, after the arguments pass through
        /// IncludeElements(this).
        /// </summary>
        private void Notifiable_ElementChanged(object sender, ElementChangedEventArgs e)
        {
            _elementChangedEventSource.Raise(this, e.IncludeElements(this));
        }

        /// <summary>
        /// Unlike ElementChanged, the child's original sender is kept, and only the arguments pass
        /// through IncludeElements(this).
        /// </summary>
        private void Notifiable_NotificationElementStatusChanged(object sender, NotificationElementStatusChangedEventArgs e)
        {
            _notificationElementStatusChangedEventSource.Raise(sender, e.IncludeElements(this));
        }

        /// <summary>
        /// A child's change only re-aggregates. It does not ask the children to refresh again,
        /// because that would call back into the children that just reported.
        /// </summary>
        private void Notifiable_NotificationsChanged(object sender, EventArgs e)
        {
            AggregateNotifications();
        }

        /// <summary>
        /// Unsubscribing all three handlers stops a removed child from driving this hub. The
        /// closing refresh drops its notifications from the combined list.
        /// </summary>
        public void RemoveNotifiable(params INotifiable[] notifiables)
        {
            foreach (INotifiable nH in notifiables)
                if (HasNotifiable(nH))
                {
                    _notifiables.Remove(nH);
                    nH.NotificationsChanged -= Notifiable_NotificationsChanged;
                    nH.NotificationElementStatusChanged -= Notifiable_NotificationElementStatusChanged;
                    nH.ElementChanged -= Notifiable_ElementChanged;
                }
            RefreshNotifications();
        }
        public bool HasNotifiable(INotifiable notifiable)
        {
            if (notifiable == null)
                return false;
            return _notifiables.Contains(notifiable);
        }

        #endregion
        #region Manual Notification Management

        public bool HasManualNotification(Notification notification)
        {
            if (notification == null)
                return false;
            return _manualNotifications.Contains(notification);
        }

        /// <summary>
        /// A notification equal to one already held is ignored silently, without re-aggregating.
        /// </summary>
        public void AddManualNotification(Notification notification)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));

            if (HasManualNotification(notification))
                return;

            _manualNotifications.Add(notification);
            AggregateNotifications();
        }

        /// <summary>
        /// Aggregation runs once after the loop, even if every element was already present.
        /// </summary>
        public void AddManualNotifications(params Notification[] notifications)
        {
            if (notifications == null)
                throw new ArgumentNullException(nameof(notifications));

            foreach (var notification in notifications)
            {
                if (!HasManualNotification(notification))
                {
                    _manualNotifications.Add(notification);
                }
            }

            AggregateNotifications();
        }

        public void AddManualNotification(IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            // Wraps the message in a new Notification, which then goes through the same duplicate
            // check.
            AddManualNotification(new Notification(message, notificationSeverity));
        }

        public void AddManualNotification(string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            AddManualNotification(ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// Events are raised only if the list actually held something, so clearing an empty list is
        /// silent.
        /// </summary>
        public void ClearManualNotifications()
        {
            int oldCount = _manualNotifications.Count;
            _manualNotifications.Clear();
            if (oldCount > 0) AggregateNotifications();
        }

        /// <summary>
        /// Returns true if at least one element was removed. Aggregation happens once, and only in
        /// that case.
        /// </summary>
        public bool RemoveManualNotifications(params Notification[] notifications)
        {
            if (notifications == null)
                throw new ArgumentNullException(nameof(notifications));
            bool hasRemoved = false;
            foreach (var notification in notifications)
            {
                if (HasManualNotification(notification))
                {
                    _manualNotifications.Remove(notification);
                    hasRemoved = true;
                }
            }
            if (hasRemoved) AggregateNotifications();
            return hasRemoved;
        }

        public bool RemoveManualNotification(Notification notification)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            if (HasManualNotification(notification))
            {
                _manualNotifications.Remove(notification);
                AggregateNotifications();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Builds a fresh Notification to look up. It is found only if Notification equality
        /// matches it against a stored instance with the same message and severity.
        /// </summary>
        public bool RemoveManualNotification(IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            return RemoveManualNotification(new Notification(message, notificationSeverity));
        }

        /// <summary>
        /// Creates a changeable string from the text and delegates to the IChangeableString
        /// overload, so it removes from the manual list only.
        /// </summary>
        public bool RemoveNotification(string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            return RemoveManualNotification(ChangeableString.Create(message), notificationSeverity);
        }
        #endregion

        /// <summary>
        /// Rebuilds all derived state from scratch. For example, child A holds [n1] and child B
        /// holds [n1, n2 Error], with manual [m1 Info]. The result is [n1, n2, m1], count 3, and
        /// the highest severity is the largest Severity value among them. Distinct applies only
        /// across the children; manual entries are appended without checking them against the child
        /// ones. An empty list gives Info. Events fire on every call, even when nothing changed.
        /// </summary>
        private void AggregateNotifications()
        {
            var newNotifications = _notifiables.SelectMany(v => v.Notifications).Distinct().ToList();
            newNotifications.AddRange(_manualNotifications);
            Notifications = newNotifications;
            NotificationCount = newNotifications.Count;
            NotificationHighestSeverity = !newNotifications.Any() ? NotificationSeverity.Info : newNotifications.Max(nt => nt.Severity);
            // The status event is raised before the three PropertyChanged notifications, so its
            // handlers already see the updated count and severity.
            _notificationStatusChangedEventSource.Raise(this, EventArgs.Empty);
            _propertyChangedEventSource.Raise(this, new PropertyChangedEventArgs(nameof(NotificationHighestSeverity)));
            _propertyChangedEventSource.Raise(this, new PropertyChangedEventArgs(nameof(NotificationCount)));
            _propertyChangedEventSource.Raise(this, new PropertyChangedEventArgs(nameof(Notifications)));
        }

        /// <summary>
        /// This Refreshes all <see cref="INotifiable"/> objects with <see cref="INotifiable.RefreshNotifications"/>.
        /// </summary>
        /// <returns>The updated error count.</returns>
        public int RefreshNotifications()
        {
            // Each child refreshes first, so the aggregation below reads their updated
            // Notifications.
            foreach (var iNotifiable in _notifiables)
            {
                iNotifiable.RefreshNotifications();
            }
            AggregateNotifications();
            return NotificationCount;
        }
        /// <summary>
        /// Written only by AggregateNotifications. Between aggregations it can lag behind the
        /// children's current lists.
        /// </summary>
        public int NotificationCount { get; private set; }
        public NotificationSeverity NotificationHighestSeverity { get; private set; }
        public event EventHandler NotificationsChanged
        {
            add { _notificationStatusChangedEventSource.Subscribe(value); }
            remove { _notificationStatusChangedEventSource.Unsubscribe(value); }
        }
        #endregion

        #region IChangeableElement

        public event EventHandler<ElementChangedEventArgs> ElementChanged
        {
            add { _elementChangedEventSource.Subscribe(value); }
            remove { _elementChangedEventSource.Unsubscribe(value); }
        }

        #region NotifyAfterChange Management

        /// <summary>
        /// A null argument throws. A reference already registered returns early, so the handler is
        /// attached at most once per object.
        /// </summary>
        public void AddNotificationTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
                throw new ArgumentNullException(nameof(changeable));

            // Entries are keyed by reference, so distinct objects are tracked separately even when
            // they compare equal or share a hash code.
            if (_afterChangeObjects.ContainsKey(changeable))
                return;   // The object has already been subscribed.

            changeable.AfterChange += Changeable_AfterChange;
            _afterChangeObjects.Add(changeable, changeable);
        }

        /// <summary>
        /// Any change of any registered source refreshes every child and re-aggregates. The event
        /// arguments are not inspected.
        /// </summary>
        private void Changeable_AfterChange(object sender, AfterChangeEventArgs e)
        {
            RefreshNotifications();
        }

        /// <summary>
        /// Returns the hub so calls can be chained. A null element reaches
        /// AddNotificationTriggerSource and throws there.
        /// </summary>
        public INotifiable NotifyAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var changeable in changeables)
            {
                if (!HasNotificationTriggerSource(changeable))
                {
                    AddNotificationTriggerSource(changeable);
                }
            }

            return this;
        }

        /// <summary>
        /// Unknown or already-removed references are ignored. Only registered ones are unsubscribed
        /// and dropped.
        /// </summary>
        public void RemoveNotificationTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
                throw new ArgumentNullException(nameof(changeable));

            if (!_afterChangeObjects.ContainsKey(changeable))
                return;   // The object is not subscribed.

            changeable.AfterChange -= Changeable_AfterChange;
            _afterChangeObjects.Remove(changeable);
        }

        /// <summary>
        /// Null elements are skipped, because HasNotificationTriggerSource returns false for them.
        /// </summary>
        public INotifiable RemoveNotifyAfterChangeOf(params IChangeable[] changeables)
        {
            foreach (var changeable in changeables)
            {
                if (HasNotificationTriggerSource(changeable))
                {
                    RemoveNotificationTriggerSource(changeable);
                }
            }
            return this;
        }

        public bool HasNotificationTriggerSource(IChangeable changeable)
        {
            if (changeable == null)
                return false;
            return _afterChangeObjects.ContainsKey(changeable);
        }

        #endregion

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChangedEventSource.Subscribe(value); }
            remove { _propertyChangedEventSource.Unsubscribe(value); }
        }

        public event EventHandler<NotificationElementStatusChangedEventArgs> NotificationElementStatusChanged
        {
            add { _notificationElementStatusChangedEventSource.Subscribe(value); }
            remove { _notificationElementStatusChangedEventSource.Unsubscribe(value); }
        }
        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Detaching only happens when disposing is true, but the flag is set in both cases. A
        /// second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Iterates over a copy because RemoveNotifiable modifies _notifiables. Each
                    // removal also runs a refresh and raises the events.
                    foreach (var notifiable in _notifiables.ToArray())
                    {
                        RemoveNotifiable(notifiable);
                    }
                    // The values are copied for the same reason: removing a trigger source
                    // modifies the dictionary being read.
                    RemoveNotifyAfterChangeOf(_afterChangeObjects.Values.ToArray());
                }
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
