/*
 * Reports a notification with the configured message and severity when a non-empty string is not a
 * well-formed e-mail address. Null or empty strings, and values rejected by the optional when
 * predicate, produce null.
 */
using System;
using System.Net.Mail;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class EmailAddressNotifier : INotifier<string>
	{
		private readonly IChangeableString _message;

		protected Predicate<string> WhenPredicate { get; }

		public EmailAddressNotifier (IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			NotificationSeverity = notificationSeverity;
		}

		public EmailAddressNotifier (Predicate<string> whenClause, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			NotificationSeverity = notificationSeverity;
			WhenPredicate = whenClause;
		}

		public NotificationSeverity NotificationSeverity { get; }

		public Notification CheckNotification (string value)
		{
			if (WhenPredicate != null && !WhenPredicate (value))
				return null;
			if (!string.IsNullOrEmpty (value)) {
				if (!IsValidEmailAddress (value)) {
					return new Notification (_message, NotificationSeverity);
				}
			}
			return null;
		}

		/// <summary>
		/// Always yields exactly one element, which is null when the value passes.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Notification> CheckNotifications (string value)
		{
			yield return CheckNotification (value);
		}

		private bool IsValidEmailAddress (string value)
		{
			try {
				var m = new MailAddress (value);
				return m.Address == value;
			}
			catch (FormatException) {
				return false;
			}
		}
	}
}
