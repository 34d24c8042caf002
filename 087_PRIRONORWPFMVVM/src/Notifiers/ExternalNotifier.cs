/*
 * Adapts a delegate that produces notifications to INotifier. An optional when predicate gates the
 * call. The single-notification check takes the first result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class ExternalNotifier<T> : INotifier<T>
	{
		protected Func<T, IEnumerable<Notification>> NotificationAction { get; }

		protected Predicate<T> WhenPredicate { get; }
        
		public ExternalNotifier (Func<T, IEnumerable<Notification>> notificationAction)
		{
            NotificationAction = notificationAction ?? throw new ArgumentNullException(nameof(notificationAction));
        }

		public ExternalNotifier (Func<T, IEnumerable<Notification>> notificationAction, Predicate<T> whenClause)
		{
			NotificationAction = notificationAction ?? throw new ArgumentNullException(nameof(notificationAction));
			WhenPredicate = whenClause;
		}

		/// <summary>
		/// Gives null for both a null and an empty sequence from the delegate, so callers cannot
		/// tell these apart.
		/// </summary>
		public virtual Notification CheckNotification (T value)
		{
			IEnumerable<Notification> notificationList = CheckNotifications(value);
			if (notificationList == null) return null;
			return notificationList.FirstOrDefault();
		}

		public IEnumerable<Notification> CheckNotifications(T value)
		{
			// Without a when predicate the delegate is called for every value; when the predicate
			// rejects, an empty sequence is returned and the delegate is not called.
			if (WhenPredicate == null || WhenPredicate(value))
			{
				return NotificationAction(value);
			}
			return Enumerable.Empty<Notification>();
		}
	}
}
