/*
 * Reports a notification when a reference value is null, unless the optional when predicate
 * rejects the value, in which case the result is null.
 */
using System;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class NotNullNotifier<T> : INotifier<T>
	where T : class
	{
		private readonly IChangeableString _message;

		protected Predicate<T> WhenPredicate { get; }

		public NotNullNotifier (IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			NotificationSeverity = notificationSeverity;
		}

		public NotNullNotifier (Predicate<T> whenClause, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			NotificationSeverity = notificationSeverity;
			WhenPredicate = whenClause;
		}

		public NotificationSeverity NotificationSeverity { get; }

		public virtual Notification CheckNotification (T value)
		{
			// The when predicate runs before the null test and can receive null, so it must handle
			// null itself.
			if (WhenPredicate != null && !WhenPredicate (value))
				return null;
			if (value == null)
				return new Notification (_message, NotificationSeverity);
			return null;
		}

		/// <summary>
		/// Always yields one element, which is null when the value is present.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Notification> CheckNotifications (T value)
		{
			yield return CheckNotification (value);
		}
	}
}
