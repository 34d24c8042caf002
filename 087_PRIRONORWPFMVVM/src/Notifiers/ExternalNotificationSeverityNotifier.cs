/*
 * Wraps a caller-supplied function that returns notifications as an INotifier. The optional when
 * predicate decides whether the function runs. CheckNotification reduces the result to its first
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class ExternalNotificationSeverityNotifier<T> : INotifier<T>
	{
		protected Func<T, IEnumerable<Notification>> NotificationAction { get; }

		protected Predicate<T> WhenPredicate { get; }

		public ExternalNotificationSeverityNotifier(Func<T, IEnumerable<Notification>> notificationAction)
		{
			NotificationAction = notificationAction ?? throw new ArgumentNullException(nameof(notificationAction));
		}

		public ExternalNotificationSeverityNotifier(Func<T, IEnumerable<Notification>> notificationAction, Predicate<T> whenClause)
		{
			NotificationAction = notificationAction ?? throw new ArgumentNullException(nameof(notificationAction));
			WhenPredicate = whenClause;
		}

		/// <summary>
		/// Returns null when the function returns null or an empty sequence; otherwise it returns
		/// the first notification.
		/// </summary>
		public virtual Notification CheckNotification(T value)
		{
			IEnumerable<Notification> notificationList = CheckNotifications(value);
			if (notificationList == null) return null;
			return notificationList.FirstOrDefault();
		}

		public IEnumerable<Notification> CheckNotifications(T value)
		{
			// A null predicate means the function always runs; a rejecting predicate yields an
			// empty sequence, not null.
			if (WhenPredicate == null || WhenPredicate(value))
			{
				return NotificationAction(value);
			}
			return Enumerable.Empty<Notification>();
		}
	}
}
