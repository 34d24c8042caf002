/*
 * Reports a notification when a string does not match a regular expression that is built once at
 * construction with RegexOptions.Compiled. A null string also produces a notification. Values
 * rejected by the optional when predicate produce null.
 */
using System;
using System.Text.RegularExpressions;

namespace PRIRONOR.WPF.MVVM.Notifiers
{
	public class StringPatternNotifier : INotifier<string>
	{
		private readonly IChangeableString _message;

		protected Predicate<string> WhenPredicate { get; }
        
		protected Regex PatternRegex { get; }
        

		public StringPatternNotifier (string pattern, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			// The pattern is validated and compiled before the message is checked. A null or empty
			// pattern is reported first, and an unparsable pattern makes the Regex constructor
			// throw.
			if (string.IsNullOrEmpty(pattern))
				throw new ArgumentNullException(nameof(pattern), "Pattern cannot be null or empty");
			
			PatternRegex = new Regex(pattern, RegexOptions.Compiled);
			
			_message = message ?? throw new ArgumentNullException(nameof (message));
			NotificationSeverity = notificationSeverity;
		}

		public StringPatternNotifier (string pattern, Predicate<string> whenClause, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			if (string.IsNullOrEmpty(pattern))
				throw new ArgumentNullException(nameof(pattern), "Pattern cannot be null or empty");
			
			PatternRegex = new Regex (pattern, RegexOptions.Compiled);
			
			
			_message = message ?? throw new ArgumentNullException (nameof (message));
			NotificationSeverity = notificationSeverity;
			WhenPredicate = whenClause;
		}

		public NotificationSeverity NotificationSeverity { get; }

		public virtual Notification CheckNotification (string value)
		{
			if (WhenPredicate != null && !WhenPredicate (value))
				return null;
			// IsMatch succeeds if the pattern matches anywhere in the string unless the pattern is
			// anchored, so "\d" accepts "a1". A null value is reported without calling IsMatch.
			if (value == null || !PatternRegex.IsMatch (value))
				return new Notification (_message, NotificationSeverity);
			return null;
		}

		/// <summary>
		/// Always yields a single element, which is null when the string matches or the check is
		/// skipped.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Notification> CheckNotifications (string value)
		{
			yield return CheckNotification (value);
		}
	}
}
