/*
 * Reports a notification when a string is null or empty, unless the optional when predicate
 * rejects the value, in which case the result is null.
 */
using System;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class StringNullNotifier : INotifier<string>
	{
		private readonly IChangeableString _message;

		protected Predicate<string> WhenPredicate { get; }

		public StringNullNotifier (IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			NotificationSeverity = notificationSeverity;
		}

		public StringNullNotifier (Predicate<string> whenClause, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			NotificationSeverity = notificationSeverity;
			WhenPredicate = whenClause;
		}

		public NotificationSeverity NotificationSeverity { get; }

		public virtual Notification CheckNotification (string value)
		{
			// The predicate runs first and can receive null or an empty string.
			if (WhenPredicate != null && !WhenPredicate (value))
				return null;
			// Only null and "" fail here, so a whitespace-only string such as " " passes.
			if (string.IsNullOrEmpty (value))
				return new Notification (_message, NotificationSeverity);
			return null;
		}

		/// <summary>
		/// Always yields exactly one element, which is null when the string has content.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Notification> CheckNotifications (string value)
		{
			yield return CheckNotification (value);
		}
	}
}
