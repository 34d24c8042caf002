/*
 * Pairs a message with a severity and gives the pair value equality. The string factories and the
 * string constructor wrap the text through ChangeableString.Create, while the IChangeableString
 * overloads keep the given message, which may be live. Two notifications are equal when their
 * severities match and their messages are equal by the message type's own Equals.
 */
namespace PRIRONOR.WPF.MVVM
{
    public class Notification : System.IEquatable<Notification>
    {
        public static Notification Error(string message)
        {
            return new Notification(message, NotificationSeverity.Error);
        }

        public static Notification Error(IChangeableString message)
        {
            return new Notification(message, NotificationSeverity.Error);
        }
        
        public static Notification Warning(string message)
        {
            return new Notification(message, NotificationSeverity.Warning);
        }

        public static Notification Warning(IChangeableString message)
        {
            return new Notification(message, NotificationSeverity.Warning);
        }

        public static Notification Info(string message)
        {
            return new Notification(message, NotificationSeverity.Info);
        }

        public static Notification Info(IChangeableString message)
        {
            return new Notification(message, NotificationSeverity.Info);
        }

        public Notification(string message, NotificationSeverity severity)
        {
            // The text is wrapped in a NonChangeableString, even when it is null.
            Message = ChangeableString.Create(message);
            Severity = severity;
        }

        public Notification(IChangeableString message, NotificationSeverity severity)
        {
            Message = message;
            Severity = severity;
        }

        /// <summary>
        /// A notice: a message given without a severity informs.
        /// </summary>
        public Notification(IChangeableString message) : this(message, NotificationSeverity.Info)
        {
        }

        public IChangeableString Message { get; }
        public NotificationSeverity Severity { get; }

        public bool Equals(Notification other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Static object.Equals handles null messages. A NonChangeableString message equals
            // only another NonChangeableString with the same text, compared ordinally.
            return Equals(Message, other.Message) && Severity == other.Severity;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a derived notification never equals a base one.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((Notification)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiplication wrap around. A null message contributes 0, so
                // the hash is then just the severity's numeric value.
                return ((Message != null ? Message.GetHashCode() : 0) * 397) ^ (int)Severity;
            }
        }

        public static bool operator ==(Notification left, Notification right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Notification left, Notification right)
        {
            return !Equals(left, right);
        }
    }
}
