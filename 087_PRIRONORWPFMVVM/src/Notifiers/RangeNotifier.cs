/*
 * Reports a notification when a comparable value falls outside a Range, as judged by
 * Range.IsInRange. The optional when predicate can skip the check, and then the result is null.
 */
using System;
using PRIRONOR.WPF.MVVM.Validators;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class RangeNotifier<T> : INotifier<T>
	where T : IComparable<T>
	{
		private readonly IChangeableString _message;

		protected Range<T> Range { get; }

		protected Predicate<T> WhenPredicate { get; }

		public RangeNotifier (Range<T> range, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			Range = range;
			NotificationSeverity = notificationSeverity;
		}

		public RangeNotifier (Range<T> range, Predicate<T> whenClause, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			_message = message ?? throw new ArgumentNullException (nameof (message));
			Range = range;
			NotificationSeverity = notificationSeverity;
			WhenPredicate = whenClause;
		}

		public NotificationSeverity NotificationSeverity { get; }

		public virtual Notification CheckNotification (T value)
		{
			// The when predicate is evaluated before the range, so a rejected value never reaches
			// IsInRange.
			if (WhenPredicate != null && !WhenPredicate (value))
				return null;
			if (!Range.IsInRange (value))
				return new Notification (_message, NotificationSeverity);
			return null;
		}

		/// <summary>
		/// Always yields a single element, which is null when the value is within range or skipped.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Notification> CheckNotifications (T value)
		{
			yield return CheckNotification (value);
		}
	}
}
