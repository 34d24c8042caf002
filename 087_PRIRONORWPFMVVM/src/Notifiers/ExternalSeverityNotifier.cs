/*
 * Turns a caller-supplied function that returns messages into notifications, all carrying the one
 * severity given at construction, which defaults to Error. An optional when predicate gates
 * whether the function runs. CheckNotification returns the first resulting notification.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class ExternalSeverityNotifier<T> : INotifier<T>
	{
		protected Func<T, IEnumerable<IChangeableString>> NotificationAction { get; }

		protected Predicate<T> WhenPredicate { get; }
        
		public NotificationSeverity NotificationSeverity { get; }
        
		public ExternalSeverityNotifier (Func<T, IEnumerable<IChangeableString>> notificationAction, NotificationSeverity severity = NotificationSeverity.Error)
		{
            NotificationAction = notificationAction ?? throw new ArgumentNullException(nameof(notificationAction));
            NotificationSeverity = severity;
        }

		public ExternalSeverityNotifier (Func<T, IEnumerable<IChangeableString>> notificationAction, Predicate<T> whenClause, NotificationSeverity severity = NotificationSeverity.Error)
		{
			NotificationAction = notificationAction ?? throw new ArgumentNullException(nameof(notificationAction));
			WhenPredicate = whenClause;
			NotificationSeverity = severity;
		}

		/// <summary>
		/// Null comes back when the function returned null or no messages.
		/// </summary>
		public virtual Notification CheckNotification (T value)
		{
			IEnumerable<Notification> notificationList = CheckNotifications(value);
			if (notificationList == null) return null;
			return notificationList.FirstOrDefault();
		}

		public IEnumerable<Notification> CheckNotifications(T value)
		{
			if (WhenPredicate == null || WhenPredicate(value))
			{
				IEnumerable<IChangeableString> messages = NotificationAction(value);
				// A null message sequence is passed on as null rather than an empty sequence,
				// which CheckNotification then maps to null.
				if (messages == null) return null;
				// The function runs right away, but the wrapping is lazy: each enumeration builds
				// new Notification objects from the messages.
				return messages.Select(s => new Notification(s, NotificationSeverity));
			}
			return Enumerable.Empty<Notification>();
		}
	}
}
