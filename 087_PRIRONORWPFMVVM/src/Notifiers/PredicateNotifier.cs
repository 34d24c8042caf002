/*
 * Reports a notification when a caller-supplied condition fails for a value. The optional when
 * predicate decides whether the condition is evaluated at all.
 */
using System;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class PredicateNotifier<T> : INotifier<T>
	{
		private readonly IChangeableString _message;

		protected Predicate<T> NotificationPredicate { get; }

		protected Predicate<T> WhenPredicate { get; }

		/// <summary>
		/// The condition is required and checked before the message, so a null condition is
		/// reported first.
		/// </summary>
		public PredicateNotifier (Predicate<T> notificationPredicate, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			NotificationPredicate = notificationPredicate ?? throw new ArgumentNullException (nameof (notificationPredicate));
			_message = message ?? throw new ArgumentNullException (nameof (message));
			NotificationSeverity = notificationSeverity;
		}

		public PredicateNotifier (Predicate<T> notificationPredicate, Predicate<T> whenClause, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			NotificationPredicate = notificationPredicate ?? throw new ArgumentNullException (nameof (notificationPredicate));
			_message = message ?? throw new ArgumentNullException (nameof (message));
			NotificationSeverity = notificationSeverity;
			WhenPredicate = whenClause;
		}

		public NotificationSeverity NotificationSeverity { get; }

		public virtual Notification CheckNotification (T value)
		{
			// A value rejected by the when predicate produces null without running the condition.
			if (WhenPredicate != null && !WhenPredicate (value))
				return null;
			// The condition states what a valid value looks like, and a notification follows only
			// when it returns false. With v => v > 0, the value -1 gives a notification and 3
			// gives null.
			if (!NotificationPredicate (value))
				return new Notification (_message, NotificationSeverity);
			return null;
		}

		/// <summary>
		/// Always yields one element, which is null when the condition holds.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Notification> CheckNotifications (T value)
		{
			yield return CheckNotification (value);
		}
	}
}
