/*
 * Checks a nullable comparable value against a Range and reports a notification when the value is
 * null or Range.IsInRange rejects it. The optional when predicate can skip the check, and then the
 * result is null.
 */
using System;
using PRIRONOR.WPF.MVVM.Validators;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class NullableRangeNotifier<T> : INotifier<T?>
	where T : struct, IComparable<T>
	{
		private readonly IChangeableString _message;

		protected Range<T> Range { get; }

		protected Predicate<T?> WhenPredicate { get; }

		public NullableRangeNotifier (Range<T> range, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			Range = range;
			NotificationSeverity = notificationSeverity;
		}

		public NullableRangeNotifier (Range<T> range, Predicate<T?> whenClause, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			Range = range;
			NotificationSeverity = notificationSeverity;
			WhenPredicate = whenClause;
		}

		public NotificationSeverity NotificationSeverity { get; }

		public virtual Notification CheckNotification (T? value)
		{
			if (WhenPredicate != null && !WhenPredicate (value))
				return null;
			// A missing value counts as a failure, so a null input produces the notification
			// without consulting the range.
			if (!value.HasValue || !Range.IsInRange (value.Value))
				return new Notification (_message, NotificationSeverity);
			return null;
		}

		/// <summary>
		/// Always yields exactly one element, which is null when the value is within range or the
		/// check is skipped.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Notification> CheckNotifications (T? value)
		{
			yield return CheckNotification (value);
		}
	}
}
