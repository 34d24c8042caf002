using System;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.WPF.MVVM.Notifiers;
using PRIRONOR.WPF.MVVM.Validators;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    /// <summary>
    /// Provides a number of common validation rules via extension methods on <see cref="IValidable{TValue}"/>.
    /// <para>If additional custom or more complex validators are required, <see cref="IValidable{TValue}.AddValidator"/> can always be used.</para>
    /// <para><i>Note:</i> Each extension method requires an error message that will be displayed if the <see cref="IValidable{TValue}"/> value is invalid
    /// (e.g. <see cref="IValidable{TValue}.NotNull"/> requires an error message which will be displayed if the value is <c>null</c>.<br/>
    /// The error message is therefore a mandatory method parameter to enforce the developer to provide a meaningful error message.</para>
    /// </summary>
    public static class ValidableExtensions
    {
        /// <summary>
        /// Start constructing a validator chain for <paramref name="validable"/>.
        /// <para>Use the returned object's different methods to specify additional extensions that will only be included if <paramref name="clause"/> returns <c>true</c>.</para>
        /// </summary>
        /// <param name="validable">The <see cref="IValidable{TValue}"/> on which the validator chain will be built.</param>
        /// <param name="clause">The clause that determines whether a following extension method is included in the validator chain or not.</param>
        /// <typeparam name="TValue">The type of the <see cref="IValidable{TValue}"/>'s <see cref="IValueProperty{TValue}.Value"/> property.</typeparam>
        /// <exception cref="ArgumentNullException"><paramref name="validable"/> is <c>null</c>.
        /// <para> - Or - </para>
        /// <paramref name="clause"/> is <c>null</c>.</exception>
        public static ValidatorBuilder<TValue> When<TValue>(this IValidable<TValue> validable, Predicate<TValue> clause)
        {
            // Both arguments are checked here, so the builder never holds a null clause when it
            // starts a validator chain.
            if (validable == null) throw new ArgumentNullException(nameof(validable));
            if (clause == null) throw new ArgumentNullException(nameof(clause));

            // Each When call creates a new builder, so a clause applies only to the validator
            // added through that builder. Later Must or NotNull calls on the returned property are
            // unconditional.
            return new ValidatorBuilder<TValue>(validable, clause);
        }

        /// <summary>
        /// Adds validation that ensures the property's value fulfills the condition required by <paramref name="predicate"/>.
        /// </summary>
        public static IValidable<TValue> Must<TValue>(this IValidable<TValue> validable,
            Predicate<TValue> predicate,
            IChangeableString errorMessage,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            // A null predicate or message is not rejected here; it is handed on to the
            // PredicateValidator constructor.
            if (validable == null) throw new ArgumentNullException(nameof(validable));

            // This overload has no when clause, so the predicate is checked for every value.
            var validator = new PredicateValidator<TValue>(predicate, errorMessage, onErrorBehavior);
            // AddValidator is called on the instance that was passed in, and that same instance is
            // returned so calls can be chained.
            validable.AddValidator(validator);
            return validable;
        }

        /// <summary>
        /// Adds validation that ensures the property's value fulfills the condition required by <paramref name="predicate"/>.
        /// </summary>
        public static IValidable<TValue> Must<TValue>(this ValidatorBuilder<TValue> builder,
            Predicate<TValue> predicate, IChangeableString errorMessage,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            // Unlike the IValidable overloads, this one checks the builder itself. Its Validable
            // was already null-checked when the builder was created.
            if (builder == null) throw new ArgumentNullException(nameof(builder));

            // The builder's clause is passed into the validator, so the predicate only takes part
            // in validation when the clause holds for the current value.
            var validator = new PredicateValidator<TValue>(predicate, builder.WhenClause, errorMessage, onErrorBehavior);
            builder.Validable.AddValidator(validator);
            // Returns the plain validable rather than the builder, which ends the conditional part
            // of the chain.
            return builder.Validable;
        }

        /// <summary>
        /// Start constructing a notifier chain for <paramref name="notifiable"/>.
        /// <para>Use the returned object's different methods to specify additional notifiers.</para>
        /// </summary>
        /// <param name="notifiable">The <see cref="INotifiable{TValue}"/> on which the notifier chain will be built.</param>
        /// <typeparam name="TValue">The type of the <see cref="INotifiable{TValue}"/>'s <see cref="IValueProperty{TValue}.Value"/> property.</typeparam>
        /// <exception cref="ArgumentNullException"><paramref name="notifiable"/> is <c>null</c>.</exception>
        public static NotifierBuilder<TValue> Notify<TValue>(this INotifiable<TValue> notifiable)
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));

            // The chain starts with no clause, so Must or NotNull called directly on this builder
            // passes a null clause to the notifier.
            return new NotifierBuilder<TValue>(notifiable, null);
        }

        /// <summary>
        /// Sets the clause of the notifier chain built by <paramref name="builder"/>.
        /// <para>Use the returned object's different methods to specify additional extensions that will only be included if <paramref name="clause"/> returns <c>true</c>.</para>
        /// </summary>
        /// <param name="builder">The builder of the notifier chain.</param>
        /// <param name="clause">The clause that determines whether a following extension method is included in the notifier chain or not.</param>
        /// <typeparam name="TValue">The type of the <see cref="INotifiable{TValue}"/>'s <see cref="IValueProperty{TValue}.Value"/> property.</typeparam>
        /// <exception cref="ArgumentNullException"><paramref name="builder"/> is <c>null</c>.
        /// <para> - Or - </para>
        /// <paramref name="clause"/> is <c>null</c>.</exception>
        public static NotifierBuilder<TValue> When<TValue>(this NotifierBuilder<TValue> builder, Predicate<TValue> clause)
        {
            if (builder == null) throw new ArgumentNullException(nameof(builder));
            if (clause == null) throw new ArgumentNullException(nameof(clause));

            // Unlike ValidatorBuilder, this builder is changeable: When overwrites the clause of
            // the same instance. Calling When twice keeps only the last clause.
            builder.WhenClause = clause;
            return builder;
        }

        /// <summary>
        /// Adds validation that ensures the property's value fulfills the condition required by <paramref name="predicate"/>.
        /// </summary>
        public static IValidable<TValue> Must<TValue>(this ValidatorBuilder<TValue> builder,
            Predicate<TValue> predicate, string errorMessage,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            // A string message is wrapped with ChangeableString.Create and then goes through the
            // IChangeableString overload, so the null check on the builder happens there.
            return builder.Must(predicate, ChangeableString.Create(errorMessage), onErrorBehavior);
        }


        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of <paramref name="notifiable"/> fulfills
        /// <paramref name="predicate"/>.
        /// </summary>
        public static INotifiable<TValue> NotifyMust<TValue>(this INotifiable<TValue> notifiable,
            Predicate<TValue> predicate, IChangeableString message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));

            // Notifiers take a severity instead of an OnErrorBehavior; the default severity is
            // Info.
            var notifier = new PredicateNotifier<TValue>(predicate, message, notificationSeverity);
            notifiable.AddNotifier(notifier);
            return notifiable;
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="INotifiable{TValue}"/> fulfills <paramref name="predicate"/>.
        /// </summary>
        public static INotifiable<TValue> Must<TValue>(this NotifierBuilder<TValue> builder, Predicate<TValue> predicate,
            IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            if (builder == null) throw new ArgumentNullException(nameof(builder));

            // The clause set through When is captured now. Changing the builder's clause later
            // does not affect notifiers that were already added.
            var notifier = new PredicateNotifier<TValue>(predicate, builder.WhenClause, message, notificationSeverity);
            builder.Notifiable.AddNotifier(notifier);
            // Returns the notifiable rather than the builder, so a new Notify call is needed to
            // add another conditional notifier.
            return builder.Notifiable;
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="INotifiable{TValue}"/> fulfills <paramref name="predicate"/>.
        /// </summary>
        public static INotifiable<TValue> Must<TValue>(this NotifierBuilder<TValue> builder, Predicate<TValue> predicate,
            string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            // Delegates to the IChangeableString overload, which checks the builder for null.
            return builder.Must(predicate, ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// Adds validation that ensures the property's value fulfills the condition required by <paramref name="predicate"/>.
        /// </summary>
        public static ViewModelProperty<TValue> Must<TValue>(this ViewModelProperty<TValue> validable,
            Predicate<TValue> predicate,
            IChangeableString errorMessage,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            // a ViewModelProperty<T> is immutable, so it is safe to cast it to an IValidable<T>
            //https://stackoverflow.com/questions/24638268/what-is-the-rationale-behind-c-sharp-language-design-decision-wonT-cast-an-objec/24675068
            return (ViewModelProperty<TValue>)((IValidable<TValue>)validable).Must(predicate, errorMessage, onErrorBehavior);
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="ViewModelProperty{TValue}"/> fulfills <paramref name="predicate"/>.
        /// </summary>
        public static ViewModelProperty<TValue> NotifyMust<TValue>(this ViewModelProperty<TValue> notifiable,
            Predicate<TValue> predicate, IChangeableString message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            // a ViewModelProperty<T> is immutable, so it is safe to cast it to an IValidable<T>
            //https://stackoverflow.com/questions/24638268/what-is-the-rationale-behind-c-sharp-language-design-decision-wonT-cast-an-objec/24675068
            return (ViewModelProperty<TValue>)((INotifiable<TValue>)notifiable).NotifyMust(predicate, message, notificationSeverity);
        }

        /// <summary>
        /// Adds validation that ensures the property's value fulfills the condition required by <paramref name="predicate"/>.
        /// </summary>
        public static IValidable<TValue> Must<TValue>(this IValidable<TValue> validable, Predicate<TValue> predicate,
            string errorMessage, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            // Wraps the string with ChangeableString.Create and delegates, so the null check on
            // the validable happens in the IChangeableString overload.
            return validable.Must(predicate, ChangeableString.Create(errorMessage), onErrorBehavior);
        }


        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="INotifiable{TValue}"/> fulfills <paramref name="predicate"/>.
        /// </summary>
        public static INotifiable<TValue> NotifyMust<TValue>(this INotifiable<TValue> notifiable,
            Predicate<TValue> predicate, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            // Wraps the string with ChangeableString.Create and delegates to the IChangeableString
            // overload, which checks the notifiable for null.
            return notifiable.NotifyMust(predicate, ChangeableString.Create(message), notificationSeverity);
        }


        /// <summary>
        /// Converts <see cref="INotifiable{TValue}"/> to its instance type <see cref="ViewModelProperty{TValue}"/>.<para>
        /// Notifiers may not be added to instances of type <see cref="INotifiable{TValue}"/>, because any changes would have an
        /// effect on all other instances of <see cref="INotifiable{TValue}"/> and is therefore not allowed.
        /// </para> <para>
        /// However, since <see cref="ViewModelProperty{TValue}"/> are immutable, adding validators/notifiers is safe.
        /// </para>
        /// </summary>
        public static ViewModelProperty<TValue> AsViewModelProperty<TValue>(this INotifiable<TValue> notifiable)
        {
            // This is a direct cast, so it throws InvalidCastException if the instance is not a
            // ViewModelProperty. A null argument comes back as null.
            return (ViewModelProperty<TValue>)notifiable;
        }


        /// <summary>
        /// Converts <see cref="IValidable{T}"/> to its instance type <see cref="ViewModelProperty{TValue}"/>.<para>
        /// Validators may not be added to instances of type <see cref="IValidable{TValue}"/>, because any changes would have an
        /// effect on all other instances of <see cref="IValidable{TValue}"/> and is therefore not allowed.
        /// </para> <para>
        /// However, since <see cref="ViewModelProperty{TValue}"/> are immutable, adding validators/notifiers is safe.
        /// </para>
        /// </summary>
        public static ViewModelProperty<TValue> AsViewModelProperty<TValue>(this IValidable<TValue> validable)
        {
            // This is a direct cast, so it throws InvalidCastException for any other
            // implementation of IValidable. A null argument comes back as null.
            return (ViewModelProperty<TValue>)validable;
        }


        /// <summary>
        /// Adds validation that ensures the property's value fulfills the condition required by <paramref name="predicate"/>.
        /// </summary>
        public static ViewModelProperty<TValue> Must<TValue>(this ViewModelProperty<TValue> validable,
            Predicate<TValue> predicate, string errorMessage,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return validable.Must(predicate, ChangeableString.Create(errorMessage),
                onErrorBehavior);
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="ViewModelProperty{TValue}"/> fulfills <paramref name="predicate"/>.
        /// </summary>
        public static ViewModelProperty<TValue> NotifyMust<TValue>(this ViewModelProperty<TValue> notifiable,
            Predicate<TValue> predicate, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
        {
            return notifiable.NotifyMust(predicate, ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// Adds validation that ensures the property's <see cref="IValueProperty{TValue}.Value"/> is not <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="validable"/> is <c>null</c>.</exception>
        public static IValidable<TValue> NotNull<TValue>(this IValidable<TValue> validable,
            IChangeableString errorMessage, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValue : class
        {
            // The class constraint keeps this overload apart from the Nullable<T> overload further
            // down, which uses a different validator.
            if (validable == null) throw new ArgumentNullException(nameof(validable));

            // This overload has no clause, so the value is checked for null on every validation.
            var validator = new NotNullValidator<TValue>(errorMessage, onErrorBehavior);
            validable.AddValidator(validator);
            return validable;
        }

        /// <summary>
        /// Adds validation that ensures the property's <see cref="IValueProperty{TValue}.Value"/> is not <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="builder"/> is <c>null</c>.</exception>
        public static IValidable<TValue> NotNull<TValue>(this ValidatorBuilder<TValue> builder,
            IChangeableString errorMessage, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValue : class
        {
            if (builder == null) throw new ArgumentNullException(nameof(builder));

            // With a clause, the null check only applies when the clause holds for the current
            // value.
            var validator = new NotNullValidator<TValue>(builder.WhenClause, errorMessage, onErrorBehavior);
            builder.Validable.AddValidator(validator);
            return builder.Validable;
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="INotifiable{TValue}"/> is <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="notifiable"/> is <c>null</c>.</exception>
        public static INotifiable<TValue> NotifyNotNull<TValue>(this INotifiable<TValue> notifiable,
            IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TValue : class
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));

            // The notifier is added to the instance that was passed in, and that same instance is
            // returned so calls can be chained.
            var notifier = new NotNullNotifier<TValue>(message, notificationSeverity);
            notifiable.AddNotifier(notifier);
            return notifiable;
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="INotifiable{TValue}"/> is <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="builder"/> is <c>null</c>.</exception>
        public static INotifiable<TValue> NotNull<TValue>(this NotifierBuilder<TValue> builder,
            IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TValue : class
        {
            if (builder == null) throw new ArgumentNullException(nameof(builder));

            // The builder's clause may be null when When was never called on it.
            var notifier = new NotNullNotifier<TValue>(builder.WhenClause, message, notificationSeverity);
            builder.Notifiable.AddNotifier(notifier);
            return builder.Notifiable;
        }

        /// <summary>
        /// Adds validation that ensures the property's <see cref="IValueProperty{TValue}.Value"/> is not <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="validable"/> is <c>null</c>.</exception>
        public static IValidable<TValue> NotNull<TValue>(this IValidable<TValue> validable, string errorMessage,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValue : class
        {
            // Overload resolution picks the class-constrained IChangeableString overload, which
            // does the null check.
            return validable.NotNull(ChangeableString.Create(errorMessage), onErrorBehavior);
        }

        /// <summary>
        /// Adds validation that ensures the property's <see cref="IValueProperty{TValue}.Value"/> is not <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="builder"/> is <c>null</c>.</exception>
        public static IValidable<TValue> NotNull<TValue>(this ValidatorBuilder<TValue> builder, string errorMessage,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValue : class
        {
            return builder.NotNull(ChangeableString.Create(errorMessage), onErrorBehavior);
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="INotifiable{TValue}"/> is <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="notifiable"/> is <c>null</c>.</exception>
        public static INotifiable<TValue> NotifyNotNull<TValue>(this INotifiable<TValue> notifiable,
            string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TValue : class
        {
            return notifiable.NotifyNotNull(ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="INotifiable{TValue}"/> is <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="builder"/> is <c>null</c>.</exception>
        public static INotifiable<TValue> NotNull<TValue>(this NotifierBuilder<TValue> builder, string message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TValue : class
        {
            return builder.NotNull(ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// Adds validation that ensures the property's <see cref="IValueProperty{TValue}.Value"/> is not null.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="validable"/> is <c>null</c>.</exception>
        public static IValidable<TValue?> NotNull<TValue>(this IValidable<TValue?> validable,
            IChangeableString errorMessage, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValue : struct
        {
            if (validable == null) throw new ArgumentNullException(nameof(validable));

            // Nullable value types need their own validator because the class-constrained
            // validator cannot accept TValue?.
            var validator = new NullableNotNullValidator<TValue>(errorMessage, onErrorBehavior);
            validable.AddValidator(validator);
            return validable;
        }

        /// <summary>
        /// Adds validation that ensures the property's <see cref="IValueProperty{TValue}.Value"/> is not null.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="builder"/> is <c>null</c>.</exception>
        public static IValidable<TValue?> NotNull<TValue>(this ValidatorBuilder<TValue?> builder,
            IChangeableString errorMessage, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValue : struct
        {
            if (builder == null) throw new ArgumentNullException(nameof(builder));

            // ValidatorBuilder<TValue?> can only come from When on an IValidable<TValue?>, so the
            // builder's clause already takes the nullable value.
            var validator = new NullableNotNullValidator<TValue>(builder.WhenClause, errorMessage, onErrorBehavior);
            builder.Validable.AddValidator(validator);
            return builder.Validable;
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="INotifiable{TValue}"/> is <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="builder"/> is <c>null</c>.</exception>
        public static INotifiable<TValue?> NotNull<TValue>(this NotifierBuilder<TValue?> builder,
            IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TValue : struct
        {
            if (builder == null) throw new ArgumentNullException(nameof(builder));

            // The builder's clause may be null when When was never called on it.
            var notifier = new NullableNotNullNotifier<TValue>(builder.WhenClause, message, notificationSeverity);
            builder.Notifiable.AddNotifier(notifier);
            return builder.Notifiable;
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="INotifiable{TValue}"/> is <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="notifiable"/> is <c>null</c>.</exception>
        public static INotifiable<TValue?> NotifyNotNull<TValue>(this INotifiable<TValue?> notifiable, IChangeableString message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TValue : struct
        {
            if (notifiable == null) throw new ArgumentNullException(nameof(notifiable));

            // This overload has no clause, so the notifier is checked for every value.
            var notifier = new NullableNotNullNotifier<TValue>(message, notificationSeverity);
            notifiable.AddNotifier(notifier);
            return notifiable;
        }

        /// <summary>
        /// Adds validation that ensures the property's <see cref="IValueProperty{TValue}.Value"/> is not null.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="builder"/> is <c>null</c>.</exception>
        public static IValidable<TValue?> NotNull<TValue>(this ValidatorBuilder<TValue?> builder,
            string errorMessage, OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValue : struct
        {
            // Resolves to the struct overload because the builder is typed over TValue?. The null
            // check on the builder happens in that overload.
            return builder.NotNull(ChangeableString.Create(errorMessage), onErrorBehavior);
        }

        /// <summary>
        /// Adds validation that ensures the property's <see cref="IValueProperty{TValue}.Value"/> is not null.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="validable"/> is <c>null</c>.</exception>
        public static IValidable<TValue?> NotNull<TValue>(this IValidable<TValue?> validable, string errorMessage,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
            where TValue : struct
        {
            // Delegates to the struct-constrained IChangeableString overload, which checks the
            // validable for null.
            return validable.NotNull(ChangeableString.Create(errorMessage), onErrorBehavior);
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="INotifiable{TValue}"/> is <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="builder"/> is <c>null</c>.</exception>
        public static INotifiable<TValue?> NotNull<TValue>(this NotifierBuilder<TValue?> builder, string message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TValue : struct
        {
            // Delegates to the struct-constrained IChangeableString overload, which checks the
            // builder for null.
            return builder.NotNull(ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// Adds a notifier that displays <paramref name="message"/> if the <see cref="IValueProperty{TValue}.Value"/> property of
        /// <see cref="INotifiable{TValue}"/> is <c>null</c>.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="notifiable"/> is <c>null</c>.</exception>
        public static INotifiable<TValue?> NotifyNotNull<TValue>(this INotifiable<TValue?> notifiable, string message,
            NotificationSeverity notificationSeverity = NotificationSeverity.Info)
            where TValue : struct
        {
            // Delegates to the struct-constrained IChangeableString overload, which checks the
            // notifiable for null.
            return notifiable.NotifyNotNull(ChangeableString.Create(message), notificationSeverity);
        }

        /// <summary>
        /// Helper class that enables the use of <see cref="When{TValue}(PRIRONOR.WPF.MVVM.ModelProperty.IValidable{TValue},System.Predicate{TValue})"/>.
        /// </summary>
        public class ValidatorBuilder<TValue>
        {
            internal IValidable<TValue> Validable { get; }
            /// <summary>
            /// This is read-only after construction, so one builder always stands for exactly one
            /// clause.
            /// </summary>
            internal Predicate<TValue> WhenClause { get; }

            internal ValidatorBuilder(IValidable<TValue> validable, Predicate<TValue> whenClause)
            {
                // The constructor is internal, so builders can only be created by the extension
                // methods in this assembly.
                Validable = validable ?? throw new ArgumentNullException(nameof(validable));
                WhenClause = whenClause;
            }
        }

        /// <summary>
        /// Helper class that enables the use of <see cref="Notify{TValue}(PRIRONOR.WPF.MVVM.ModelProperty.INotifiable{TValue})"/>
        /// and <see cref="When{TValue}(NotifierBuilder{TValue},System.Predicate{TValue})"/>.
        /// </summary>
        public class NotifierBuilder<TValue>
        {
            internal INotifiable<TValue> Notifiable { get; }
            /// <summary>
            /// This has a setter so that When can add a clause to a builder that was started by
            /// Notify.
            /// </summary>
            internal Predicate<TValue> WhenClause { get; set; }

            internal NotifierBuilder(INotifiable<TValue> notifiable, Predicate<TValue> whenClause)
            {
                Notifiable = notifiable ?? throw new ArgumentNullException(nameof(notifiable));
                // The clause may be null, which means the notifier has no condition.
                WhenClause = whenClause;
            }
        }
    }
}
