/*
 * Extension methods that attach date-range rules to a DateTime property, either as validators
 * (through IValidable) or as notifiers (through INotifiable). Each rule comes down to a
 * Range<DateTime> whose two ends are set by the method's name: NotBefore, Before, NotAfter, After
 * or InPeriod. Each is wrapped in a RangeValidator or a RangeNotifier and handed to the target's
 * AddValidator or AddNotifier. Builder overloads also pass the builder's WhenClause into that
 * constructor. String overloads wrap the text with ChangeableString.Create and call the
 * IChangeableString overload, so the range logic is written only once per rule.
 */
using System;
using System.Linq;
using PRIRONOR.WPF.MVVM.Validators;
using PRIRONOR.WPF.MVVM.Notifiers;
using PRIRONOR.WPF.MVVM.ModelProperty;
namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    /// <summary>
    /// Groups the rules by region, four target kinds per rule. Those are a bare validable, a
    /// ValidatorBuilder, a bare notifiable and a NotifierBuilder, and each comes in an
    /// IChangeableString and a string form. One-sided rules fill the open side with
    /// DateTime.MinValue or DateTime.MaxValue, so every range has two real ends.
    /// </summary>
    public static class DateTimeValidableExtensions
    {

        #region NotBefore
        /// <summary>
        /// Adds a validator that accepts values from refValue upward, with refValue itself allowed,
        /// and returns the same instance typed as TValidable. That return type keeps the caller's
        /// concrete type, so further calls on it still chain.
        /// </summary>
        public static TValidable NotBefore<TValidable>(this TValidable validable, DateTime refValue, IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<DateTime>
        {
            // Throws before AddValidator is reached, so a null target never gets a half-built
            // rule.
            if (validable == null) throw new ArgumentNullException(nameof(validable));
            // The lower end is refValue, closed (the endpoint is included). The upper end is
            // DateTime.MaxValue, also closed. A value equal to refValue lies in the range, while
            // refValue minus one tick lies outside it.
            validable.AddValidator(new RangeValidator<DateTime>(new Range<DateTime>(refValue, BoundaryType.Closed,
                                                                        DateTime.MaxValue, BoundaryType.Closed), error, onErrorBehavior));
            return validable;
        }

        /// <summary>
        /// Same rule as the generic NotBefore, but read off a ValidatorBuilder. The validator goes
        /// on the builder's Validable, not on the builder itself.
        /// </summary>
        public static IValidable<DateTime> NotBefore(this ValidableExtensions.ValidatorBuilder<DateTime> validable, DateTime refValue, IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null) throw new ArgumentNullException(nameof(validable));
            // Passing WhenClause hands the builder's condition to the validator along with the
            // range. This is the only difference from the generic overload.
            validable.Validable.AddValidator(new RangeValidator<DateTime>(new Range<DateTime>(refValue, BoundaryType.Closed,
                                                                        DateTime.MaxValue, BoundaryType.Closed), validable.WhenClause, error, onErrorBehavior));
            // Returns the wrapped Validable as IValidable<DateTime>, not the builder. Later
            // chained calls therefore go through the plain validable overloads.
            return validable.Validable;
        }

        /// <summary>
        /// Notifier twin of NotBefore, using the same closed range from refValue to
        /// DateTime.MaxValue. It carries a message and a severity, Info by default, where the
        /// validator carries an error and an OnErrorBehavior.
        /// </summary>
        public static TNotifiable NotifyNotBefore<TNotifiable>(this TNotifiable notifiable, DateTime refValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<DateTime>
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // Builds the range exactly as the validator form does, so a value equal to refValue is
            // inside the range here too.
            notifiable.AddNotifier(new RangeNotifier< DateTime>(new Range<DateTime>(refValue, BoundaryType.Closed,
                                                                            DateTime.MaxValue, BoundaryType.Closed), message, notificationSeverity));
            return notifiable;
        }

        /// <summary>
        /// On a NotifierBuilder this overload is named NotBefore, not NotifyNotBefore. The
        /// builder's type already picks the notifier path, and the builder's WhenClause goes into
        /// the RangeNotifier.
        /// </summary>
        public static INotifiable<DateTime> NotBefore(this ValidableExtensions.NotifierBuilder<DateTime> notifiable, DateTime refValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            notifiable.Notifiable.AddNotifier(new RangeNotifier<DateTime>(new Range<DateTime>(refValue, BoundaryType.Closed,
                                                                            DateTime.MaxValue, BoundaryType.Closed), notifiable.WhenClause, message, notificationSeverity));
            return notifiable.Notifiable;
        }

        /// <summary>
        /// String form of NotBefore. It wraps the text and delegates, so the null check on
        /// validable runs in the called overload, after ChangeableString.Create has already run.
        /// </summary>
        public static TValidable NotBefore<TValidable>(this TValidable validable, DateTime refValue, string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<DateTime>
        {
            return NotBefore(validable, refValue, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// String form of the ValidatorBuilder NotBefore. It wraps the text once and reuses the
        /// IChangeableString overload.
        /// </summary>
        public static IValidable<DateTime> NotBefore(this ValidableExtensions.ValidatorBuilder<DateTime> validable, DateTime refValue, string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return NotBefore(validable, refValue, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// String form of NotifyNotBefore. It keeps the Info default severity unless the caller
        /// passes another one.
        /// </summary>
        public static TNotifiable NotifyNotBefore<TNotifiable>(this TNotifiable notifiable, DateTime refValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<DateTime>
        {
            return NotifyNotBefore(notifiable, refValue, ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// String form of the NotifierBuilder NotBefore. Like the other string overloads, it adds
        /// no logic of its own.
        /// </summary>
        public static INotifiable<DateTime> NotBefore(this ValidableExtensions.NotifierBuilder<DateTime> notifiable, DateTime refValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            return NotBefore(notifiable, refValue, ChangeableString.Create(message), notificationSeverity);
        }
        #endregion NotBefore

        #region Before
        /// <summary>
        /// Adds a validator that accepts only values strictly earlier than refValue. It is the
        /// complement of NotBefore: a value is inside exactly one of the two ranges.
        /// </summary>
        public static TValidable Before<TValidable>(this TValidable validable, DateTime refValue, IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<DateTime>
        {
            if (validable == null) throw new ArgumentNullException(nameof(validable));
            // The lower end is DateTime.MinValue, closed. The upper end is refValue, open, so
            // refValue itself lies outside the range while refValue minus one tick lies inside it.
            validable.AddValidator(new RangeValidator<DateTime>(new Range<DateTime>(DateTime.MinValue, BoundaryType.Closed,
                                                                        refValue, BoundaryType.Open), error, onErrorBehavior));
            return validable;
        }

        /// <summary>
        /// ValidatorBuilder form of Before. The range is unchanged, and the builder's WhenClause is
        /// handed to the validator.
        /// </summary>
        public static IValidable<DateTime> Before(this ValidableExtensions.ValidatorBuilder<DateTime> validable, DateTime refValue, IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null) throw new ArgumentNullException(nameof(validable));
            // Same half-open range as the generic Before, added to the builder's Validable.
            validable.Validable.AddValidator(new RangeValidator<DateTime>(new Range<DateTime>(DateTime.MinValue, BoundaryType.Closed,
                                                                        refValue, BoundaryType.Open), validable.WhenClause, error, onErrorBehavior));
            return validable.Validable;

        }

        /// <summary>
        /// Notifier form of Before, using the same range with refValue excluded.
        /// </summary>
        public static TNotifiable NotifyBefore<TNotifiable>(this TNotifiable notifiable, DateTime refValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<DateTime>
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // The open upper end means a value exactly at refValue is outside this notifier's
            // range.
            notifiable.AddNotifier(new RangeNotifier<DateTime>(new Range<DateTime>(DateTime.MinValue, BoundaryType.Closed,
                                                                            refValue, BoundaryType.Open), message, notificationSeverity));
            return notifiable;

        }

        /// <summary>
        /// NotifierBuilder form, named Before like the validator one. The builder's WhenClause
        /// travels into the RangeNotifier.
        /// </summary>
        public static INotifiable<DateTime> Before(this ValidableExtensions.NotifierBuilder<DateTime> notifiable, DateTime refValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            notifiable.Notifiable.AddNotifier(new RangeNotifier<DateTime>(new Range<DateTime>(DateTime.MinValue, BoundaryType.Closed,
                                                                            refValue, BoundaryType.Open), notifiable.WhenClause, message, notificationSeverity));
            return notifiable.Notifiable;

        }

        /// <summary>
        /// String form of the generic Before. It wraps and delegates.
        /// </summary>
        public static TValidable Before<TValidable>(this TValidable validable, DateTime refValue, string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<DateTime>
        {
            return Before(validable, refValue, ChangeableString.Create(error), onErrorBehavior);

        }

        /// <summary>
        /// String form of the ValidatorBuilder Before.
        /// </summary>
        public static IValidable<DateTime> Before(this ValidableExtensions.ValidatorBuilder<DateTime> validable, DateTime refValue, string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return Before(validable, refValue, ChangeableString.Create(error), onErrorBehavior);

        }

        /// <summary>
        /// String form of NotifyBefore.
        /// </summary>
        public static TNotifiable NotifyBefore<TNotifiable>(this TNotifiable notifiable, DateTime refValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<DateTime>
        {
            return NotifyBefore(notifiable, refValue, ChangeableString.Create(message), notificationSeverity);

        }

        /// <summary>
        /// String form of the NotifierBuilder Before.
        /// </summary>
        public static INotifiable<DateTime> Before(this ValidableExtensions.NotifierBuilder<DateTime> notifiable, DateTime refValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            return Before(notifiable, refValue, ChangeableString.Create(message), notificationSeverity);

        }
        #endregion Before

        #region NotAfter
        /// <summary>
        /// Adds a validator that accepts values up to and including refValue. It mirrors NotBefore
        /// on the other side.
        /// </summary>
        public static TValidable NotAfter<TValidable>(this TValidable validable, DateTime refValue, IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<DateTime>
        {

            if (validable == null) throw new ArgumentNullException(nameof(validable));
            // The lower end is DateTime.MinValue, closed, and the upper end is refValue, also
            // closed. refValue lies in the range, while refValue plus one tick lies outside it.
            validable.AddValidator(new RangeValidator<DateTime>(new Range<DateTime>(DateTime.MinValue, BoundaryType.Closed,
                                                                       refValue, BoundaryType.Closed), error, onErrorBehavior));
            return validable;
        }

        /// <summary>
        /// ValidatorBuilder form of NotAfter. It adds the builder's WhenClause and returns the
        /// wrapped Validable.
        /// </summary>
        public static IValidable<DateTime> NotAfter(this ValidableExtensions.ValidatorBuilder<DateTime> validable, DateTime refValue, IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null) throw new ArgumentNullException(nameof(validable));
            // Same closed range as the generic NotAfter.
            validable.Validable.AddValidator(new RangeValidator<DateTime>(new Range<DateTime>(DateTime.MinValue, BoundaryType.Closed,
                                                                      refValue, BoundaryType.Closed), validable.WhenClause, error, onErrorBehavior));
            return validable.Validable;
        }

        /// <summary>
        /// Notifier form of NotAfter, with the closed range ending at refValue.
        /// </summary>
        public static TNotifiable NotifyNotAfter<TNotifiable>(this TNotifiable notifiable, DateTime refValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<DateTime>
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // Same range as the validator form, so refValue itself is inside it.
            notifiable.AddNotifier(new RangeNotifier<DateTime>(new Range<DateTime>(DateTime.MinValue, BoundaryType.Closed,
                                                                      refValue, BoundaryType.Closed), message, notificationSeverity));
            return notifiable;
        }

        /// <summary>
        /// NotifierBuilder form of NotAfter. It returns the builder's Notifiable so chaining
        /// continues on the notifiable itself.
        /// </summary>
        public static INotifiable<DateTime> NotAfter(this ValidableExtensions.NotifierBuilder<DateTime> notifiable, DateTime refValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            notifiable.Notifiable.AddNotifier(new RangeNotifier<DateTime>(new Range<DateTime>(DateTime.MinValue, BoundaryType.Closed,
                                                                      refValue, BoundaryType.Closed), notifiable.WhenClause, message, notificationSeverity));
            return notifiable.Notifiable;
        }

        /// <summary>
        /// String form of the generic NotAfter.
        /// </summary>
        public static TValidable NotAfter<TValidable>(this TValidable validable, DateTime refValue, string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<DateTime>
        {
            return NotAfter(validable, refValue, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// String form of the ValidatorBuilder NotAfter.
        /// </summary>
        public static IValidable<DateTime> NotAfter(this ValidableExtensions.ValidatorBuilder<DateTime> validable, DateTime refValue, string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return NotAfter(validable, refValue, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// String form of NotifyNotAfter.
        /// </summary>
        public static TNotifiable NotifyNotAfter<TNotifiable>(this TNotifiable notifiable, DateTime refValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<DateTime>
        {
            return NotifyNotAfter(notifiable, refValue, ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// String form of the NotifierBuilder NotAfter.
        /// </summary>
        public static INotifiable<DateTime> NotAfter(this ValidableExtensions.NotifierBuilder<DateTime> notifiable, DateTime refValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            return NotAfter(notifiable, refValue, ChangeableString.Create(message), notificationSeverity);
        }
        #endregion NotAfter 

        #region After
        /// <summary>
        /// Adds a validator that accepts only values strictly later than refValue. It is the
        /// complement of NotAfter.
        /// </summary>
        public static TValidable After<TValidable>(this TValidable validable, DateTime refValue, IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<DateTime>
        {
            if (validable == null) throw new ArgumentNullException(nameof(validable));
            // The lower end is refValue, open, and the upper end is DateTime.MaxValue, closed.
            // refValue lies outside the range, while refValue plus one tick lies inside it.
            validable.AddValidator(new RangeValidator<DateTime>(new Range<DateTime>(refValue, BoundaryType.Open, 
                                                DateTime.MaxValue, BoundaryType.Closed), error, onErrorBehavior));
            return validable;
        }

        /// <summary>
        /// ValidatorBuilder form of After. Same half-open range, plus the builder's WhenClause.
        /// </summary>
        public static IValidable<DateTime> After(this ValidableExtensions.ValidatorBuilder<DateTime> validable, DateTime refValue, IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null) throw new ArgumentNullException(nameof(validable));
            // Open at refValue, just as in the generic overload above.
            validable.Validable.AddValidator(new RangeValidator<DateTime>(new Range<DateTime>(refValue, BoundaryType.Open,
                                                        DateTime.MaxValue, BoundaryType.Closed), validable.WhenClause, error, onErrorBehavior));
            return validable.Validable;
        }

        /// <summary>
        /// Notifier form of After, with refValue excluded from the range.
        /// </summary>
        public static TNotifiable NotifyAfter<TNotifiable>(this TNotifiable notifiable, DateTime refValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<DateTime>
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // A value equal to refValue lies outside this notifier's range because the lower end
            // is open.
            notifiable.AddNotifier(new RangeNotifier<DateTime>(new Range<DateTime>(refValue, BoundaryType.Open,
                                                        DateTime.MaxValue, BoundaryType.Closed), message, notificationSeverity));
            return notifiable;
        }

        /// <summary>
        /// NotifierBuilder form of After. The builder's WhenClause goes into the RangeNotifier.
        /// </summary>
        public static INotifiable<DateTime> After(this ValidableExtensions.NotifierBuilder<DateTime> notifiable, DateTime refValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            notifiable.Notifiable.AddNotifier(new RangeNotifier<DateTime>(new Range<DateTime>(refValue, BoundaryType.Open,
                                                        DateTime.MaxValue, BoundaryType.Closed), notifiable.WhenClause, message, notificationSeverity));
            return notifiable.Notifiable;
        }

        /// <summary>
        /// String form of the generic After.
        /// </summary>
        public static TValidable After<TValidable>(this TValidable validable, DateTime refValue, string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<DateTime>
        {
            return After(validable, refValue, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// String form of the ValidatorBuilder After.
        /// </summary>
        public static IValidable<DateTime> After(this ValidableExtensions.ValidatorBuilder<DateTime> validable, DateTime refValue, string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return After(validable, refValue, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// String form of NotifyAfter.
        /// </summary>
        public static TNotifiable NotifyAfter<TNotifiable>(this TNotifiable notifiable, DateTime refValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<DateTime>
        {
            return NotifyAfter(notifiable, refValue, ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// String form of the NotifierBuilder After.
        /// </summary>
        public static INotifiable<DateTime> After(this ValidableExtensions.NotifierBuilder<DateTime> notifiable, DateTime refValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            return After(notifiable, refValue, ChangeableString.Create(message), notificationSeverity);
        }
        #endregion After         

        #region InPeriod
        /// <summary>
        /// Adds a validator for a range given by two caller-supplied ends, both included. The code
        /// does not check the order of from and to; the arguments go straight to
        /// Range&lt;DateTime&gt;.
        /// </summary>
        public static TValidable InPeriod<TValidable>(this TValidable validable, DateTime from, DateTime to, IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<DateTime>
        {
            if (validable == null) throw new ArgumentNullException(nameof(validable));
            // Both ends are closed. With from equal to to, the range holds that single instant and
            // nothing else.
            validable.AddValidator(new RangeValidator<DateTime>(new Range<DateTime>(from, BoundaryType.Closed, 
                                                to, BoundaryType.Closed), error, onErrorBehavior));
            return validable;
        }

        /// <summary>
        /// ValidatorBuilder form of InPeriod. It passes the builder's WhenClause alongside the
        /// closed range from "from" to "to".
        /// </summary>
        public static IValidable<DateTime> InPeriod(this ValidableExtensions.ValidatorBuilder<DateTime> validable, DateTime from, DateTime to, IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null) throw new ArgumentNullException(nameof(validable));
            // Builds the same closed range as the generic InPeriod and adds it to the builder's
            // Validable.
            validable.Validable.AddValidator(new RangeValidator<DateTime>(new Range<DateTime>(from, BoundaryType.Closed, to, BoundaryType.Closed), validable.WhenClause, error, onErrorBehavior));
            return validable.Validable;
        }

        /// <summary>
        /// Notifier form of InPeriod, with both ends included.
        /// </summary>
        public static TNotifiable NotifyInPeriod<TNotifiable>(this TNotifiable notifiable, DateTime from, DateTime to, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<DateTime>
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // The range matches the validator form exactly, so both from and to lie inside it.
            notifiable.AddNotifier(new RangeNotifier<DateTime>(new Range<DateTime>(from, BoundaryType.Closed, to, BoundaryType.Closed), 
                                                    message, notificationSeverity));
            return notifiable;
        }

        /// <summary>
        /// NotifierBuilder form of InPeriod. It returns the builder's Notifiable as
        /// INotifiable&lt;DateTime&gt;.
        /// </summary>
        public static INotifiable<DateTime> InPeriod(this ValidableExtensions.NotifierBuilder<DateTime> notifiable, DateTime from, DateTime to, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // The builder's WhenClause is passed between the range and the message, the same order
            // the other builder overloads use.
            notifiable.Notifiable.AddNotifier(new RangeNotifier<DateTime>(new Range<DateTime>(from, BoundaryType.Closed, to, BoundaryType.Closed), 
                                                    notifiable.WhenClause, message, notificationSeverity));
            return notifiable.Notifiable;
        }

        /// <summary>
        /// String form of the generic InPeriod. It wraps the text and delegates.
        /// </summary>
        public static TValidable InPeriod<TValidable>(this TValidable validable, DateTime from, DateTime to, string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<DateTime>
        {
            return InPeriod(validable, from, to, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// String form of the ValidatorBuilder InPeriod.
        /// </summary>
        public static IValidable<DateTime> InPeriod(this ValidableExtensions.ValidatorBuilder<DateTime> validable, DateTime from, DateTime to, string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return InPeriod(validable, from, to, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// String form of NotifyInPeriod.
        /// </summary>
        public static TNotifiable NotifyInPeriod<TNotifiable>(this TNotifiable notifiable, DateTime from, DateTime to, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<DateTime>
        {
            return NotifyInPeriod(notifiable, from, to, ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// String form of the NotifierBuilder InPeriod.
        /// </summary>
        public static INotifiable<DateTime> InPeriod(this ValidableExtensions.NotifierBuilder<DateTime> notifiable, DateTime from, DateTime to, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            return InPeriod(notifiable, from, to, ChangeableString.Create(message), notificationSeverity);
        }

        #endregion InPeriod

    }
}
