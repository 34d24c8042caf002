/*
 * Reports a notification when a nullable struct has no value. The optional when predicate can skip
 * the check, and then the result is null.
 */
using System;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class NullableNotNullNotifier<T> : INotifier<T?>
	where T : struct
	{
		private readonly IChangeableString _message;

		protected Predicate<T?> WhenPredicate { get; }

		public NullableNotNullNotifier (IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			NotificationSeverity = notificationSeverity;
		}

		public NullableNotNullNotifier (Predicate<T?> whenClause, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			NotificationSeverity = notificationSeverity;
			WhenPredicate = whenClause;
		}

		public NotificationSeverity NotificationSeverity { get; }

		public virtual Notification CheckNotification (T? value)
		{
			// The predicate sees the nullable value as it is, null included, before the HasValue
			// test.
			if (WhenPredicate != null && !WhenPredicate (value))
				return null;
			if (!value.HasValue)
				return new Notification (_message, NotificationSeverity);
			return null;
		}

		/// <summary>
		/// Always yields a single element, which is null when the value is set or the check is
		/// skipped.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Notification> CheckNotifications (T? value)
		{
			yield return CheckNotification (value);
		}
	}
}
