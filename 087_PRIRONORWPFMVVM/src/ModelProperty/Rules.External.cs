/*
 * Plugs caller-supplied functions into a property's validation or notification. Each overload
 * wraps the function in an External validator or notifier, registers it with AddValidator or
 * AddNotifier, and returns the target for chaining. The function's result type picks the wrapper:
 * IChangeableString or string messages for validators, and Notification objects, IChangeableString
 * or string messages for notifiers. Notifier builder overloads pass the builder's WhenClause to
 * the notifier and return the underlying Notifiable, while the direct INotifiable overloads build
 * the notifier without one.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.WPF.MVVM.Notifiers;
using PRIRONOR.WPF.MVVM.Validators;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    public static class ExternalExtensions
    {
        /// <summary>
        /// The receiver is IValidable&lt;T&gt; rather than a generic type parameter, so the chain
        /// continues on the interface type. The function takes a T and yields message texts, and
        /// the validator keeps the onErrorBehavior given here.
        /// </summary>
        public static IValidable<T> ValidatedExternally<T>(
            this IValidable<T> validable, Func<T, IEnumerable<IChangeableString>> validateAction,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            var validator = new ExternalValidator<T>(validateAction, onErrorBehavior);
            validable.AddValidator(validator);
            return validable;
        }

        /// <summary>
        /// Builder overload: it constructs the validator from the function and behavior only, adds
        /// it to the builder's Validable, and returns that Validable.
        /// </summary>
        public static IValidable<T> ValidatedExternally<T>(
            this ValidableExtensions.ValidatorBuilder<T> validable, Func<T, IEnumerable<IChangeableString>> validateAction,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            var validator = new ExternalValidator<T>(validateAction, onErrorBehavior);
            validable.Validable.AddValidator(validator);
            return validable.Validable;
        }

        /// <summary>
        /// For functions yielding plain strings. These go to ExternalStringValidator as they are
        /// instead of being wrapped here with ChangeableString.Create.
        /// </summary>
        public static IValidable<T> ValidatedExternally<T>(
            this IValidable<T> validable, Func<T, IEnumerable<string>> validateAction,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            var validator = new ExternalStringValidator<T>(validateAction, onErrorBehavior);
            validable.AddValidator(validator);
            return validable;
        }

        public static IValidable<T> ValidatedExternally<T>(
            this ValidableExtensions.ValidatorBuilder<T> validable, Func<T, IEnumerable<string>> validateAction,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            if (validable == null)
            {
                throw new ArgumentNullException("validable");
            }

            var validator = new ExternalStringValidator<T>(validateAction, onErrorBehavior);
            validable.Validable.AddValidator(validator);
            return validable.Validable;
        }

        /// <summary>
        /// Takes no severity parameter. The function's Notification results go to ExternalNotifier
        /// together with the builder's WhenClause.
        /// </summary>
        public static INotifiable<T> NotifiedExternally<T>(
            this ValidableExtensions.NotifierBuilder<T> notifiable, Func<T, IEnumerable<Notification>> notificationAction)
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            var notifier = new ExternalNotifier<T>(notificationAction, notifiable.WhenClause);
            notifiable.Notifiable.AddNotifier(notifier);
            return notifiable.Notifiable;
        }

        /// <summary>
        /// Severity defaults to Error here, unlike the Info default of the decimal range notifiers.
        /// The single value given is passed to ExternalSeverityNotifier along with WhenClause.
        /// </summary>
        public static INotifiable<T> NotifiedExternally<T>(
            this ValidableExtensions.NotifierBuilder<T> notifiable, Func<T, IEnumerable<IChangeableString>> notificationAction,
            NotificationSeverity severity = NotificationSeverity.Error)
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            var notifier = new ExternalSeverityNotifier<T>(notificationAction, notifiable.WhenClause, severity);
            notifiable.Notifiable.AddNotifier(notifier);
            return notifiable.Notifiable;
        }

        public static INotifiable<T> NotifiedExternally<T>(
            this ValidableExtensions.NotifierBuilder<T> notifiable, Func<T, IEnumerable<string>> notificationAction,
            NotificationSeverity severity = NotificationSeverity.Error)
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            var notifier = new ExternalStringSeverityNotifier<T>(notificationAction, notifiable.WhenClause, severity);
            notifiable.Notifiable.AddNotifier(notifier);
            return notifiable.Notifiable;
        }

        /// <summary>
        /// Direct-receiver counterpart of the builder overloads, with the same three function
        /// shapes. The notifier is built without a WhenClause and the receiver itself is returned.
        /// </summary>
        public static INotifiable<T> NotifiedExternally<T>(
            this INotifiable<T> notifiable, Func<T, IEnumerable<Notification>> notificationAction)
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            var notifier = new ExternalNotifier<T>(notificationAction);
            notifiable.AddNotifier(notifier);
            return notifiable;
        }

        public static INotifiable<T> NotifiedExternally<T>(
            this INotifiable<T> notifiable, Func<T, IEnumerable<IChangeableString>> notificationAction,
            NotificationSeverity severity = NotificationSeverity.Error)
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            var notifier = new ExternalSeverityNotifier<T>(notificationAction, severity);
            notifiable.AddNotifier(notifier);
            return notifiable;
        }

        /// <summary>
        /// String messages with one severity that defaults to Error, handed to
        /// ExternalStringSeverityNotifier.
        /// </summary>
        public static INotifiable<T> NotifiedExternally<T>(
            this INotifiable<T> notifiable, Func<T, IEnumerable<string>> notificationAction,
            NotificationSeverity severity = NotificationSeverity.Error)
        {
            if (notifiable == null)
            {
                throw new ArgumentNullException("notifiable");
            }

            var notifier = new ExternalStringSeverityNotifier<T>(notificationAction, severity);
            notifiable.AddNotifier(notifier);
            return notifiable;
        }
    }
}
