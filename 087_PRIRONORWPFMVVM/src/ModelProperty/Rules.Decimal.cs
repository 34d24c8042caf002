/*
 * Registers decimal range rules on a property through fluent extension methods. Each call builds a
 * Range<decimal> from one or two bounds and wraps it in a RangeValidator for error rules or a
 * RangeNotifier for messages with a severity. The wrapper is handed to the target's AddValidator
 * or AddNotifier, and the target is returned so further rules can be chained. One-sided rules fill
 * the missing side with decimal.MinValue or decimal.MaxValue as a closed bound, so only the given
 * limit narrows the interval. Each rule has four receivers (generic validable, validator builder,
 * generic notifiable, notifier builder), each with an IChangeableString overload that does the
 * work and a string overload that wraps the text with ChangeableString.Create and forwards to it.
 */
using System;
using PRIRONOR.WPF.MVVM.Notifiers;
using PRIRONOR.WPF.MVVM.Validators;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    /// <summary>
    /// Each call creates a new validator or notifier and passes it to AddValidator or AddNotifier.
    /// Nothing here removes, replaces or merges rules that were registered earlier.
    /// </summary>
    public static class DecimalValidableExtensions
    {
        #region Range Validators (left interval open)

        /// <summary>
        /// The closed lower bound at decimal.MinValue and the open upper bound at maxValue give the
        /// interval [MinValue, maxValue). With maxValue 10, 9.99 lies inside and 10 does not. The
        /// receiver is returned typed as TValidable, so a chain keeps the caller's concrete type
        /// instead of narrowing to IValidable&lt;decimal&gt;.
        /// </summary>
        public static TValidable LessThan<TValidable>(
            this TValidable validable, decimal maxValue, IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValidable : IValidable<decimal>
        {
            // The check comes before AddValidator, so a null target fails with an
            // ArgumentNullException naming the parameter instead of a NullReferenceException.
            // TValidable is constrained only to an interface, so if it is a struct this comparison
            // is always false.
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            validable.AddValidator(new RangeValidator<decimal>(
                new Range<decimal>(decimal.MinValue, BoundaryType.Closed,
                                   maxValue, BoundaryType.Open), error, onErrorBehavior));
            return validable;
        }

        /// <summary>
        /// Builder receiver: it builds the same [MinValue, maxValue) range, and it also passes the
        /// builder's WhenClause to the validator. It returns the builder's Validable rather than
        /// the builder, so the next call in a chain attaches to the property itself.
        /// </summary>
        public static IValidable<decimal> LessThan(
            this ValidableExtensions.ValidatorBuilder<decimal> validable, decimal maxValue,
            IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            // Only the builder reference is null-checked above; its Validable and WhenClause are
            // used as they are.
            validable.Validable.AddValidator(new RangeValidator<decimal>(
                new Range<decimal>(decimal.MinValue, BoundaryType.Closed,
                                   maxValue, BoundaryType.Open), validable.WhenClause, error, onErrorBehavior));
            return validable.Validable;
        }

        /// <summary>
        /// Notifier counterpart of LessThan. It registers a RangeNotifier that carries the message
        /// and severity, using the same [MinValue, maxValue) interval. The Notify prefix separates
        /// it from the validator LessThan that also takes a generic receiver.
        /// </summary>
        public static TNotifiable NotifyLessThan<TNotifiable>(
            this TNotifiable notifiable, decimal maxValue, IChangeableString message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TNotifiable : INotifiable<decimal>
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            notifiable.AddNotifier(new RangeNotifier<decimal>(
                                       new Range<decimal>(decimal.MinValue, BoundaryType.Closed,
                                                          maxValue, BoundaryType.Open), message, notificationSeverity));
            return notifiable;
        }

        /// <summary>
        /// Named without the Notify prefix because the NotifierBuilder receiver type alone selects
        /// this overload. It forwards the builder's WhenClause and returns the builder's
        /// Notifiable.
        /// </summary>
        public static INotifiable<decimal> LessThan(
            this ValidableExtensions.NotifierBuilder<decimal> notifiable, decimal maxValue,
            IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            notifiable.Notifiable.AddNotifier(new RangeNotifier<decimal>(
                                                  new Range<decimal>(decimal.MinValue, BoundaryType.Closed,
                                                                     maxValue, BoundaryType.Open), notifiable.WhenClause,
                                                  message, notificationSeverity));
            return notifiable.Notifiable;
        }


        /// <summary>
        /// The string overloads in every region follow this shape: they wrap the text with
        /// ChangeableString.Create and call the IChangeableString overload. The null check and
        /// range construction therefore live in one place, and a null receiver still throws
        /// ArgumentNullException from there.
        /// </summary>
        public static TValidable LessThan<TValidable>(
            this TValidable validable, decimal maxValue, string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValidable : IValidable<decimal>
        {
            return validable.LessThan(maxValue, ChangeableString.Create(error), onErrorBehavior);
        }

        public static IValidable<decimal> LessThan(
            this ValidableExtensions.ValidatorBuilder<decimal> validable, decimal maxValue,
            string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            // The receiver is still the builder, so this binds to the builder's IChangeableString
            // overload and the WhenClause is kept.
            return validable.LessThan(maxValue, ChangeableString.Create(error), onErrorBehavior);
        }

        public static TNotifiable NotifyLessThan<TNotifiable>(
            this TNotifiable notifiable, decimal maxValue, string message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TNotifiable : INotifiable<decimal>
        {
            // Forwards to NotifyLessThan, not LessThan, so the call stays on the generic notifier
            // path with its severity.
            return notifiable.NotifyLessThan(maxValue, ChangeableString.Create(message), notificationSeverity);
        }

        public static INotifiable<decimal> LessThan(
            this ValidableExtensions.NotifierBuilder<decimal> notifiable, decimal maxValue,
            string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            // Binds to the NotifierBuilder IChangeableString overload, which adds the WhenClause.
            return notifiable.LessThan(maxValue, ChangeableString.Create(message), notificationSeverity);
        }

        #endregion

        #region Range Validators (right interval open)

        /// <summary>
        /// The interval is [MinValue, maxValue]. Unlike LessThan the upper bound is closed, so with
        /// maxValue 10 the value 10 lies inside and only larger values such as 10.01 fall outside.
        /// </summary>
        public static TValidable NotMoreThan<TValidable>(
            this TValidable validable, decimal maxValue, IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValidable : IValidable<decimal>
        {
            // Same guard as the other IChangeableString overloads: it runs before the range is
            // built, so nothing is registered on failure.
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            validable.AddValidator(new RangeValidator<decimal>(
                new Range<decimal>(decimal.MinValue, BoundaryType.Closed,
                                   maxValue, BoundaryType.Closed), error, onErrorBehavior));
            return validable;
        }

        /// <summary>
        /// Same closed interval as the generic overload, plus the builder's WhenClause. It returns
        /// the underlying Validable.
        /// </summary>
        public static IValidable<decimal> NotMoreThan(
            this ValidableExtensions.ValidatorBuilder<decimal> validable, decimal maxValue,
            IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            validable.Validable.AddValidator(new RangeValidator<decimal>(
                new Range<decimal>(decimal.MinValue, BoundaryType.Closed,
                                   maxValue, BoundaryType.Closed), validable.WhenClause, error, onErrorBehavior));
            return validable.Validable;
        }

        /// <summary>
        /// Same inclusive [MinValue, maxValue] interval as NotMoreThan, registered as a
        /// RangeNotifier with the message and severity.
        /// </summary>
        public static TNotifiable NotifyNotMoreThan<TNotifiable>(
            this TNotifiable notifiable, decimal maxValue, IChangeableString message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TNotifiable : INotifiable<decimal>
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            notifiable.AddNotifier(new RangeNotifier<decimal>(
                                       new Range<decimal>(decimal.MinValue, BoundaryType.Closed,
                                                          maxValue, BoundaryType.Closed), message, notificationSeverity));
            return notifiable;
        }

        /// <summary>
        /// Builder notifier variant: it passes WhenClause through and returns the builder's
        /// Notifiable.
        /// </summary>
        public static INotifiable<decimal> NotMoreThan(
            this ValidableExtensions.NotifierBuilder<decimal> notifiable, decimal maxValue,
            IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            notifiable.Notifiable.AddNotifier(new RangeNotifier<decimal>(
                                                  new Range<decimal>(decimal.MinValue, BoundaryType.Closed,
                                                                     maxValue, BoundaryType.Closed), notifiable.WhenClause,
                                                  message, notificationSeverity));
            return notifiable.Notifiable;
        }


        /// <summary>
        /// Wraps the string and forwards to the IChangeableString NotMoreThan on the same receiver
        /// type.
        /// </summary>
        public static TValidable NotMoreThan<TValidable>(
            this TValidable validable, decimal maxValue, string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValidable : IValidable<decimal>
        {
            return validable.NotMoreThan(maxValue, ChangeableString.Create(error), onErrorBehavior);
        }

        public static IValidable<decimal> NotMoreThan(
            this ValidableExtensions.ValidatorBuilder<decimal> validable, decimal maxValue,
            string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return validable.NotMoreThan(maxValue, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// Forwards to NotifyNotMoreThan with the wrapped message.
        /// </summary>
        public static TNotifiable NotifyNotMoreThan<TNotifiable>(
            this TNotifiable notifiable, decimal maxValue, string message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TNotifiable : INotifiable<decimal>
        {
            return notifiable.NotifyNotMoreThan(maxValue, ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// Binds to the NotifierBuilder overload, so WhenClause still applies.
        /// </summary>
        public static INotifiable<decimal> NotMoreThan(
            this ValidableExtensions.NotifierBuilder<decimal> notifiable, decimal maxValue,
            string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            return notifiable.NotMoreThan(maxValue, ChangeableString.Create(message), notificationSeverity);
        }

        #endregion

        #region Range Validators (left interval closed)

        /// <summary>
        /// The interval is (minValue, MaxValue]. The open lower bound means that with minValue 0
        /// the value 0 lies outside and 0.0001 inside. The closed decimal.MaxValue end keeps the
        /// largest decimal inside.
        /// </summary>
        public static TValidable MoreThan<TValidable>(
            this TValidable validable, decimal minValue, IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValidable : IValidable<decimal>
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            validable.AddValidator(new RangeValidator<decimal>(
                new Range<decimal>(minValue, BoundaryType.Open,
                                   decimal.MaxValue, BoundaryType.Closed), error, onErrorBehavior));
            return validable;
        }

        /// <summary>
        /// Builder variant of MoreThan: it gives the same open-lower interval and forwards
        /// WhenClause.
        /// </summary>
        public static IValidable<decimal> MoreThan(
            this ValidableExtensions.ValidatorBuilder<decimal> validable, decimal minValue,
            IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            validable.Validable.AddValidator(new RangeValidator<decimal>(
                new Range<decimal>(minValue, BoundaryType.Open,
                                   decimal.MaxValue, BoundaryType.Closed), validable.WhenClause, error, onErrorBehavior));
            return validable.Validable;
        }

        /// <summary>
        /// Notifier with the (minValue, MaxValue] interval and the given message and severity.
        /// </summary>
        public static TNotifiable NotifyMoreThan<TNotifiable>(
            this TNotifiable notifiable, decimal minValue, IChangeableString message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TNotifiable : INotifiable<decimal>
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            notifiable.AddNotifier(new RangeNotifier<decimal>(
                                       new Range<decimal>(minValue, BoundaryType.Open,
                                                          decimal.MaxValue, BoundaryType.Closed), message, notificationSeverity));
            return notifiable;
        }

        /// <summary>
        /// Notifier builder variant: it forwards WhenClause and returns the Notifiable for
        /// chaining.
        /// </summary>
        public static INotifiable<decimal> MoreThan(
            this ValidableExtensions.NotifierBuilder<decimal> notifiable, decimal minValue,
            IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            notifiable.Notifiable.AddNotifier(new RangeNotifier<decimal>(
                                                  new Range<decimal>(minValue, BoundaryType.Open,
                                                                     decimal.MaxValue, BoundaryType.Closed), notifiable.WhenClause,
                                                  message, notificationSeverity));
            return notifiable.Notifiable;
        }


        /// <summary>
        /// Wraps the string and forwards to the IChangeableString MoreThan for the same receiver
        /// type.
        /// </summary>
        public static TValidable MoreThan<TValidable>(
            this TValidable validable, decimal minValue, string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValidable : IValidable<decimal>
        {
            return validable.MoreThan(minValue, ChangeableString.Create(error), onErrorBehavior);
        }

        public static IValidable<decimal> MoreThan(
            this ValidableExtensions.ValidatorBuilder<decimal> validable, decimal minValue,
            string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return validable.MoreThan(minValue, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// Forwards to NotifyMoreThan with the wrapped message.
        /// </summary>
        public static TNotifiable NotifyMoreThan<TNotifiable>(
            this TNotifiable notifiable, decimal minValue, string message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TNotifiable : INotifiable<decimal>
        {
            return notifiable.NotifyMoreThan(minValue, ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// Binds to the NotifierBuilder IChangeableString overload.
        /// </summary>
        public static INotifiable<decimal> MoreThan(
            this ValidableExtensions.NotifierBuilder<decimal> notifiable, decimal minValue,
            string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            return notifiable.MoreThan(minValue, ChangeableString.Create(message), notificationSeverity);
        }

        #endregion

        #region Range Validators (right interval closed)

        /// <summary>
        /// The interval is [minValue, MaxValue], which is the shape of MoreThan with the lower
        /// boundary closed. With minValue 0, the value 0 lies inside and -0.01 outside.
        /// </summary>
        public static TValidable NotLessThan<TValidable>(
            this TValidable validable, decimal minValue, IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValidable : IValidable<decimal>
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            validable.AddValidator(new RangeValidator<decimal>(
                new Range<decimal>(minValue, BoundaryType.Closed,
                                   decimal.MaxValue, BoundaryType.Closed), error, onErrorBehavior));
            return validable;
        }

        /// <summary>
        /// Builder variant: it keeps the closed lower bound and passes WhenClause to the validator.
        /// </summary>
        public static IValidable<decimal> NotLessThan(
            this ValidableExtensions.ValidatorBuilder<decimal> validable, decimal minValue,
            IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            validable.Validable.AddValidator(new RangeValidator<decimal>(
                new Range<decimal>(minValue, BoundaryType.Closed,
                                   decimal.MaxValue, BoundaryType.Closed), validable.WhenClause, error, onErrorBehavior));
            return validable.Validable;
        }

        /// <summary>
        /// Notifier with the inclusive lower bound, for example minValue 0 puts 0 inside the
        /// interval.
        /// </summary>
        public static TNotifiable NotifyNotLessThan<TNotifiable>(
            this TNotifiable notifiable, decimal minValue, IChangeableString message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TNotifiable : INotifiable<decimal>
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            notifiable.AddNotifier(new RangeNotifier<decimal>(
                                       new Range<decimal>(minValue, BoundaryType.Closed,
                                                          decimal.MaxValue, BoundaryType.Closed), message, notificationSeverity));
            return notifiable;
        }

        /// <summary>
        /// Notifier builder variant: it forwards WhenClause and returns the builder's Notifiable.
        /// </summary>
        public static INotifiable<decimal> NotLessThan(
            this ValidableExtensions.NotifierBuilder<decimal> notifiable, decimal minValue,
            IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            notifiable.Notifiable.AddNotifier(new RangeNotifier<decimal>(
                                                  new Range<decimal>(minValue, BoundaryType.Closed,
                                                                     decimal.MaxValue, BoundaryType.Closed), notifiable.WhenClause,
                                                  message, notificationSeverity));
            return notifiable.Notifiable;
        }


        /// <summary>
        /// Wraps the string and forwards to the IChangeableString NotLessThan.
        /// </summary>
        public static TValidable NotLessThan<TValidable>(
            this TValidable validable, decimal minValue, string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValidable : IValidable<decimal>
        {
            return validable.NotLessThan(minValue, ChangeableString.Create(error), onErrorBehavior);
        }

        public static IValidable<decimal> NotLessThan(
            this ValidableExtensions.ValidatorBuilder<decimal> validable, decimal minValue,
            string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return validable.NotLessThan(minValue, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// Forwards to NotifyNotLessThan with the wrapped message.
        /// </summary>
        public static TNotifiable NotifyNotLessThan<TNotifiable>(
            this TNotifiable notifiable, decimal minValue, string message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TNotifiable : INotifiable<decimal>
        {
            return notifiable.NotifyNotLessThan(minValue, ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// Binds to the NotifierBuilder IChangeableString overload.
        /// </summary>
        public static INotifiable<decimal> NotLessThan(
            this ValidableExtensions.NotifierBuilder<decimal> notifiable, decimal minValue,
            string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            return notifiable.NotLessThan(minValue, ChangeableString.Create(message), notificationSeverity);
        }

        #endregion

        #region Range Validators (interval closed)

        /// <summary>
        /// Both bounds are given by the caller and both are closed, so the interval is [minValue,
        /// maxValue]. InRange(1, 5) contains 1 and 5 but not 0.99 or 5.01. The two bounds are
        /// passed to Range in the order given.
        /// </summary>
        public static TValidable InRange<TValidable>(
            this TValidable validable, decimal minValue, decimal maxValue, IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValidable : IValidable<decimal>
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            validable.AddValidator(new RangeValidator<decimal>(
                new Range<decimal>(minValue, BoundaryType.Closed,
                                   maxValue, BoundaryType.Closed), error, onErrorBehavior));
            return validable;
        }

        /// <summary>
        /// Builder variant: it builds the same two-sided closed range, adds WhenClause, and returns
        /// the underlying Validable.
        /// </summary>
        public static IValidable<decimal> InRange(
            this ValidableExtensions.ValidatorBuilder<decimal> validable, decimal minValue, decimal maxValue,
            IChangeableString error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            validable.Validable.AddValidator(new RangeValidator<decimal>(
                new Range<decimal>(minValue, BoundaryType.Closed,
                                   maxValue, BoundaryType.Closed), validable.WhenClause, error, onErrorBehavior));
            return validable.Validable;
        }

        /// <summary>
        /// Notifier with the two-sided [minValue, maxValue] interval and the given message and
        /// severity.
        /// </summary>
        public static TNotifiable NotifyInRange<TNotifiable>(
            this TNotifiable notifiable, decimal minValue, decimal maxValue, IChangeableString message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TNotifiable : INotifiable<decimal>
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            notifiable.AddNotifier(new RangeNotifier<decimal>(
                                       new Range<decimal>(minValue, BoundaryType.Closed,
                                                          maxValue, BoundaryType.Closed), message, notificationSeverity));
            return notifiable;
        }

        /// <summary>
        /// Notifier builder variant: it forwards WhenClause and returns the builder's Notifiable.
        /// </summary>
        public static INotifiable<decimal> InRange(
            this ValidableExtensions.NotifierBuilder<decimal> notifiable, decimal minValue, decimal maxValue,
            IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            notifiable.Notifiable.AddNotifier(new RangeNotifier<decimal>(
                                                  new Range<decimal>(minValue, BoundaryType.Closed,
                                                                     maxValue, BoundaryType.Closed), notifiable.WhenClause,
                                                  message, notificationSeverity));
            return notifiable.Notifiable;
        }


        /// <summary>
        /// Wraps the string and forwards both bounds unchanged to the IChangeableString InRange.
        /// </summary>
        public static TValidable InRange<TValidable>(
            this TValidable validable, decimal minValue, decimal maxValue, string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValidable : IValidable<decimal>
        {
            return validable.InRange(minValue, maxValue, ChangeableString.Create(error), onErrorBehavior);
        }

        public static IValidable<decimal> InRange(
            this ValidableExtensions.ValidatorBuilder<decimal> validable, decimal minValue, decimal maxValue,
            string error, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return validable.InRange(minValue, maxValue, ChangeableString.Create(error), onErrorBehavior);
        }

        /// <summary>
        /// Forwards to NotifyInRange with both bounds and the wrapped message.
        /// </summary>
        public static TNotifiable NotifyInRange<TNotifiable>(
            this TNotifiable notifiable, decimal minValue, decimal maxValue, string message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TNotifiable : INotifiable<decimal>
        {
            return notifiable.NotifyInRange(minValue, maxValue, ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// Binds to the NotifierBuilder IChangeableString InRange, so the WhenClause is kept.
        /// </summary>
        public static INotifiable<decimal> InRange(
            this ValidableExtensions.NotifierBuilder<decimal> notifiable, decimal minValue, decimal maxValue,
            string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            return notifiable.InRange(minValue, maxValue, ChangeableString.Create(message), notificationSeverity);
        }

        #endregion
    }
}
