/*
 * Reports a notification when a string's length falls outside an integer Range. A null string and
 * values rejected by the optional when predicate produce null.
 */
using System;
using PRIRONOR.WPF.MVVM.Validators;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class StringLengthNotifier : INotifier<string>
	{
		private readonly IChangeableString _message;

		protected Range<int> LengthRange { get; }

		protected Predicate<string> WhenPredicate { get; }

		/// <summary>
		/// No default severity is given, so callers must pass one explicitly.
		/// </summary>
		public StringLengthNotifier (Range<int> lengthRange, IChangeableString message, NotificationSeverity notificationSeverity)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			LengthRange = lengthRange;
			NotificationSeverity = notificationSeverity;
		}

		public StringLengthNotifier (Range<int> lengthRange, Predicate<string> whenClause, IChangeableString message, NotificationSeverity notificationSeverity)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			LengthRange = lengthRange;
			NotificationSeverity = notificationSeverity;
			WhenPredicate = whenClause;
		}

		public NotificationSeverity NotificationSeverity { get; }

		public virtual Notification CheckNotification (string value)
		{
			// Null is accepted before the when predicate, so the predicate never receives null and
			// null is never reported here.
			if (value == null)
				return null;
			if (WhenPredicate != null && !WhenPredicate (value))
				return null;
			// Only the character count is checked against the range, so "abc" is tested as 3.
			if (!LengthRange.IsInRange (value.Length)) {
				return new Notification (_message, NotificationSeverity);
			}
			return null;
		}

		/// <summary>
		/// Always yields one element, which is null when the length fits.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Notification> CheckNotifications (string value)
		{
			yield return CheckNotification (value);
		}
	}
}
