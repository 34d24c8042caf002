/*
 * Converts plain-string messages from a caller-supplied function into notifications, all with one
 * fixed severity that defaults to Error. An optional when predicate decides whether the function
 * runs. CheckNotification keeps only the first result.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class ExternalStringSeverityNotifier<T> : INotifier<T>
	{
		protected Func<T, IEnumerable<string>> NotificationAction { get; }

		protected Predicate<T> WhenPredicate { get; }
        
		public NotificationSeverity NotificationSeverity { get; }
        
		public ExternalStringSeverityNotifier (Func<T, IEnumerable<string>> notificationAction, NotificationSeverity severity = NotificationSeverity.Error)
		{
            NotificationAction = notificationAction ?? throw new ArgumentNullException(nameof(notificationAction));
            NotificationSeverity = severity;
        }

		public ExternalStringSeverityNotifier (Func<T, IEnumerable<string>> notificationAction, Predicate<T> whenClause, NotificationSeverity severity = NotificationSeverity.Error)
		{
			NotificationAction = notificationAction ?? throw new ArgumentNullException(nameof(notificationAction));
			WhenPredicate = whenClause;
			NotificationSeverity = severity;
		}

		/// <summary>
		/// Returns null for a null or empty message sequence, and otherwise the first notification
		/// built.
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
				IEnumerable<string> messages = NotificationAction(value);
				// A null from the function stays null and is not turned into an empty sequence.
				if (messages == null) return null;
				// Messages are wrapped lazily, so every enumeration calls the string-based
				// Notification constructor again for each message.
				return messages.Select(s => new Notification(s, NotificationSeverity));
			}
			return Enumerable.Empty<Notification>();
		}
	}
}
