/*
 * Attaches string checks to a property through chainable extension methods: non-null-or-empty,
 * length bounds, pattern match and email address. Each check is registered either as a validator
 * on an IValidable<string> or as a notifier on an INotifiable<string>. It can be added straight to
 * the target, or through a ValidatorBuilder or NotifierBuilder from ValidableExtensions, whose
 * WhenClause is passed into the created check. Every method null-checks its receiver, builds one
 * check object, registers it with AddValidator or AddNotifier, and returns the target so calls can
 * be chained. Plain-string overloads wrap the text with ChangeableString.Create. Length checks
 * become a Range<int> and reject non-positive lengths.
 */
using System;
using PRIRONOR.WPF.MVVM.Notifiers;
using PRIRONOR.WPF.MVVM.Validators;

namespace PRIRONOR.WPF.MVVM.ModelProperty {
    /// <summary>IValidable / INotifiable extensions.</summary>
    public static class StringValidableExtensions {

        /// <summary>Add a notnullorempty validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable NotNullOrEmpty<TValidable>(
            this TValidable validable,
            IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> {
            // The receiver is null-checked before anything is built, so a missing target fails at
            // once and no validator instance is created.
            if(validable == null) throw new ArgumentNullException(nameof(validable));

            // No value is inspected here; this method only configures the check, passing the
            // message and the OnErrorBehavior (ContinueValidation when omitted) into
            // StringNullValidator.
            var notnullOrEmptyValidator = new StringNullValidator(error, onErrorBehavior);
            // Each call passes a new instance to AddValidator, and nothing here looks for an
            // existing one, so calling NotNullOrEmpty twice registers two validators.
            validable.AddValidator(notnullOrEmptyValidator);

            // Returning the receiver as TValidable rather than IValidable<string> keeps the
            // caller's concrete type, so that type's own members stay reachable in the chain.
            return validable;
        }

        /// <summary>Add a notnullorempty validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> NotNullOrEmpty(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          IChangeableString error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) {

            // Only the builder itself is null-checked; its Validable and WhenClause are used as
            // they are.
            if(validable == null) throw new ArgumentNullException(nameof(validable));

            // The builder's WhenClause goes into the validator ahead of the message; this is the
            // only difference from the receiver overload, which passes no condition.
            var notnullOrEmptyValidator = new StringNullValidator(validable.WhenClause, error, onErrorBehavior);
            // The validator is registered on the builder's wrapped Validable, not on the builder.
            validable.Validable.AddValidator(notnullOrEmptyValidator);

            // Returning the wrapped Validable means the next chained call lands on the
            // plain-receiver overloads, which pass no WhenClause, so the condition applies only to
            // this one check.
            return validable.Validable;
        }

        /// <summary>Add a notnullorempty notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyNotNullOrEmpty<TNotifiable>(
          this TNotifiable notifiable,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> {
            // Same guard as the validator form: a null notifiable throws before any notifier
            // exists.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));

            // Notifiers carry a NotificationSeverity, Info when omitted, in place of the
            // OnErrorBehavior that validators take.
            var notifier = new StringNullNotifier(message, notificationSeverity);
            // AddNotifier is called with a new instance each time, so repeated calls each add
            // their own StringNullNotifier.
            notifiable.AddNotifier(notifier);

            // Returns the receiver with its own type so notifier calls can be chained.
            return notifiable;
        }

        /// <summary>Add a notnullorempty validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> NotNullOrEmpty(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) {

            // Despite its name lacking the Notify prefix and its summary saying validator, this
            // overload builds and registers a notifier; the null check covers only the builder.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));

            // The builder's WhenClause becomes the notifier's condition, passed ahead of message
            // and severity.
            var notifier = new StringNullNotifier(notifiable.WhenClause, message, notificationSeverity);
            // Registration goes to the builder's wrapped Notifiable.
            notifiable.Notifiable.AddNotifier(notifier);

            // Returning the wrapped Notifiable sends later chained calls to overloads that pass no
            // WhenClause.
            return notifiable.Notifiable;
        }

        // ------------------------------------------

        /// <summary>Add a notnullorempty validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable NotNullOrEmpty<TValidable>(
            this TValidable validable,
            string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> =>
            NotNullOrEmpty<TValidable>(validable, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a notnullorempty validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> NotNullOrEmpty(
            this ValidableExtensions.ValidatorBuilder<string> validable,
            string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) =>
            NotNullOrEmpty(validable, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a notnullorempty notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyNotNullOrEmpty<TNotifiable>(
          this TNotifiable notifiable,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> =>
          NotifyNotNullOrEmpty<TNotifiable>(notifiable, ChangeableString.Create(message), notificationSeverity);

        /// <summary>Add a notnullorempty validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> NotNullOrEmpty(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) =>
          NotNullOrEmpty(notifiable, ChangeableString.Create(message), notificationSeverity);

        // ------------------------------------------

        /// <summary>Add a lengthrange validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable NotLongerThan<TValidable>(
            this TValidable validable,
            int maxLength,
            IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> {

            // The null check runs first, so a null receiver with maxLength 0 reports
            // ArgumentNullException rather than ArgumentOutOfRangeException.
            if(validable == null) throw new ArgumentNullException(nameof(validable));
            // Zero and negative limits are rejected, so NotLongerThan(0) throws instead of
            // building a range holding only length 0.
            if(maxLength <= 0) throw new ArgumentOutOfRangeException(nameof(maxLength));

            // Lower bound fixed at 0 and both bounds Closed; reading Closed as inclusive,
            // maxLength 10 gives lengths 0 through 10, so 10 characters are inside and 11 are
            // outside.
            var lengthRangeValidator = new StringLengthValidator(new Range<int>(0, BoundaryType.Closed, maxLength, BoundaryType.Closed), error, onErrorBehavior);
            // The length validator is added to the receiver; earlier validators stay registered
            // alongside it.
            validable.AddValidator(lengthRangeValidator);

            // Receiver returned with its concrete type for chaining.
            return validable;
        }

        /// <summary>Add a lengthrange validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> NotLongerThan(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          int maxLength,
          IChangeableString error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) {

            // Builder null check precedes the length check, as in the receiver form.
            if(validable == null) throw new ArgumentNullException(nameof(validable));
            // Same positive-limit rule as the receiver overload, so both forms accept the same
            // inputs.
            if(maxLength <= 0) throw new ArgumentOutOfRangeException(nameof(maxLength));

            // Same inclusive 0..maxLength range as the receiver form, with the builder's
            // WhenClause added before the message.
            var lengthRangeValidator = new StringLengthValidator(new Range<int>(0, BoundaryType.Closed, maxLength, BoundaryType.Closed), validable.WhenClause, error, onErrorBehavior);
            // Added to the wrapped Validable, not the builder.
            validable.Validable.AddValidator(lengthRangeValidator);

            // Later chained calls go to the validable directly, without this WhenClause.
            return validable.Validable;
        }

        /// <summary>Add a lengthrange notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyNotLongerThan<TNotifiable>(
          this TNotifiable notifiable,
          int maxLength,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> {

            // Null notifiable rejected before the limit is checked.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // maxLength must be at least 1, matching the validator forms.
            if(maxLength <= 0) throw new ArgumentOutOfRangeException(nameof(maxLength));

            // StringLengthNotifier receives the same closed 0..maxLength range used by the
            // validator; maxLength 3 gives lengths 0 to 3.
            var notifier = new StringLengthNotifier(new Range<int>(0, BoundaryType.Closed, maxLength, BoundaryType.Closed), message, notificationSeverity);
            // The notifier is added to the receiver.
            notifiable.AddNotifier(notifier);

            // Returns the receiver for chaining.
            return notifiable;
        }

        /// <summary>Add a lengthrange validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> NotLongerThan(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          int maxLength,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) {

            // Summary says validator, but this overload registers a StringLengthNotifier; only the
            // builder is null-checked.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // Non-positive limits throw, as in every length overload.
            if(maxLength <= 0) throw new ArgumentOutOfRangeException(nameof(maxLength));

            // Same inclusive range, with the builder's WhenClause as the notifier's condition.
            var notifier = new StringLengthNotifier(new Range<int>(0, BoundaryType.Closed, maxLength, BoundaryType.Closed), notifiable.WhenClause, message, notificationSeverity);
            // Registered on the wrapped Notifiable.
            notifiable.Notifiable.AddNotifier(notifier);

            // Later calls act on the notifiable itself, outside this WhenClause.
            return notifiable.Notifiable;
        }

        // ------------------------------------------

        /// <summary>Add a lengthrange validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable NotLongerThan<TValidable>(
            this TValidable validable,
            int maxLength,
            string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> =>
            NotLongerThan<TValidable>(validable, maxLength, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a lengthrange validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> NotLongerThan(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          int maxLength,
          string error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) =>
          NotLongerThan(validable, maxLength, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a lengthrange notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyNotLongerThan<TNotifiable>(
          this TNotifiable notifiable,
          int maxLength,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> =>
          NotifyNotLongerThan<TNotifiable>(notifiable, maxLength, ChangeableString.Create(message), notificationSeverity);

        /// <summary>Add a lengthrange validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> NotLongerThan(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          int maxLength,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) =>
          NotLongerThan(notifiable, maxLength, ChangeableString.Create(message), notificationSeverity);

        // ------------------------------------------

        /// <summary>Add a lengthrange validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable LongerThan<TValidable>(
            this TValidable validable,
            int minLength,
            IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> {

            // Receiver null check comes before the length check.
            if(validable == null) throw new ArgumentNullException(nameof(validable));
            // minLength must be positive, so LongerThan(0) throws rather than meaning "any
            // non-empty string".
            if(minLength <= 0) throw new ArgumentOutOfRangeException(nameof(minLength));

            // The lower bound is Open; reading Open as exclusive, minLength 3 gives lengths 4 up
            // to Int32.MaxValue, so exactly 3 characters is outside, unlike NotShorterThan's
            // Closed bound.
            var lengthRangeValidator = new StringLengthValidator(new Range<int>(minLength, BoundaryType.Open, Int32.MaxValue, BoundaryType.Closed), error, onErrorBehavior);
            // Added alongside any validators already on the receiver.
            validable.AddValidator(lengthRangeValidator);

            // Receiver returned with its concrete type.
            return validable;
        }

        /// <summary>Add a lengthrange validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> LongerThan(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          int minLength,
          IChangeableString error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) {

            // Only the builder is null-checked.
            if(validable == null) throw new ArgumentNullException(nameof(validable));
            // Same positive-minimum rule as the receiver form.
            if(minLength <= 0) throw new ArgumentOutOfRangeException(nameof(minLength));

            // Exclusive lower bound as in the receiver overload, now with the builder's
            // WhenClause.
            var lengthRangeValidator = new StringLengthValidator(new Range<int>(minLength, BoundaryType.Open, Int32.MaxValue, BoundaryType.Closed), validable.WhenClause, error, onErrorBehavior);
            // Registered on the builder's Validable.
            validable.Validable.AddValidator(lengthRangeValidator);

            // Next chained call targets the validable, without the condition.
            return validable.Validable;
        }

        /// <summary>Add a lengthrange notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyLongerThan<TNotifiable>(
          this TNotifiable notifiable,
          int minLength,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> {

            // Null notifiable throws before the length is checked.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // minLength 0 or below is rejected.
            if(minLength <= 0) throw new ArgumentOutOfRangeException(nameof(minLength));

            // Exclusive lower bound: minLength 5 gives lengths 6 through Int32.MaxValue.
            var notifier = new StringLengthNotifier(new Range<int>(minLength, BoundaryType.Open, Int32.MaxValue, BoundaryType.Closed), message, notificationSeverity);
            // The notifier is added to the receiver.
            notifiable.AddNotifier(notifier);

            // Returns the receiver for chaining.
            return notifiable;
        }

        /// <summary>Add a lengthrange validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> LongerThan(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          int minLength,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) {

            // This builder overload registers a notifier despite its validator summary; the
            // builder is null-checked first.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // Same positive-minimum rule.
            if(minLength <= 0) throw new ArgumentOutOfRangeException(nameof(minLength));

            // Exclusive lower bound with the builder's WhenClause as the condition.
            var notifier = new StringLengthNotifier(new Range<int>(minLength, BoundaryType.Open, Int32.MaxValue, BoundaryType.Closed), notifiable.WhenClause, message, notificationSeverity);
            // Added to the wrapped Notifiable.
            notifiable.Notifiable.AddNotifier(notifier);

            // Later calls apply to the notifiable directly.
            return notifiable.Notifiable;
        }

        // ------------------------------------------

        /// <summary>Add a lengthrange validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable LongerThan<TValidable>(
            this TValidable validable,
            int minLength,
            string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> =>
              LongerThan<TValidable>(validable, minLength, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a lengthrange validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> LongerThan(
        this ValidableExtensions.ValidatorBuilder<string> validable,
          int minLength,
          string error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) =>
          LongerThan(validable, minLength, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a lengthrange notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyLongerThan<TNotifiable>(
          this TNotifiable notifiable,
          int minLength,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> =>
            NotifyLongerThan<TNotifiable>(notifiable, minLength, ChangeableString.Create(message), notificationSeverity);

        /// <summary>Add a lengthrange validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> LongerThan(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          int minLength,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) =>
            LongerThan(notifiable, minLength, ChangeableString.Create(message), notificationSeverity);

        // ------------------------------------------

        /// <summary>Add a lengthrange validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable NotShorterThan<TValidable>(
            this TValidable validable,
            int minLength,
            IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> {

            // Receiver null check, ahead of the range check.
            if(validable == null) throw new ArgumentNullException(nameof(validable));
            // minLength must be positive, so NotShorterThan(0) throws.
            if(minLength <= 0) throw new ArgumentOutOfRangeException(nameof(minLength));

            // Closed lower bound: minLength 3 gives lengths 3 through Int32.MaxValue, so a
            // 3-character string is inside, whereas LongerThan(3) starts at 4.
            var lengthRangeValidator = new StringLengthValidator(new Range<int>(minLength, BoundaryType.Closed, Int32.MaxValue, BoundaryType.Closed), error, onErrorBehavior);
            // Registered alongside existing validators.
            validable.AddValidator(lengthRangeValidator);

            // Receiver returned with its own type.
            return validable;
        }

        /// <summary>Add a lengthrange validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> NotShorterThan(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          int minLength,
          IChangeableString error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) {

            // Builder null check only.
            if(validable == null) throw new ArgumentNullException(nameof(validable));
            // Non-positive minimum rejected, as in the receiver form.
            if(minLength <= 0) throw new ArgumentOutOfRangeException(nameof(minLength));

            // Same inclusive lower bound, with the builder's WhenClause.
            var lengthRangeValidator = new StringLengthValidator(new Range<int>(minLength, BoundaryType.Closed, Int32.MaxValue, BoundaryType.Closed), validable.WhenClause, error, onErrorBehavior);
            // Added to the builder's Validable.
            validable.Validable.AddValidator(lengthRangeValidator);

            // Following calls bypass the WhenClause.
            return validable.Validable;
        }

        /// <summary>Add a lengthrange notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyNotShorterThan<TNotifiable>(
          this TNotifiable notifiable,
          int minLength,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> {

            // Null notifiable rejected before the range is built.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // minLength must be at least 1.
            if(minLength <= 0) throw new ArgumentOutOfRangeException(nameof(minLength));

            // Inclusive lower bound: minLength 2 gives lengths 2 and up.
            var notifier = new StringLengthNotifier(new Range<int>(minLength, BoundaryType.Closed, Int32.MaxValue, BoundaryType.Closed), message, notificationSeverity);
            // Added to the receiver's notifiers.
            notifiable.AddNotifier(notifier);

            // Returns the receiver for chaining.
            return notifiable;
        }

        /// <summary>Add a lengthrange validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> NotShorterThan(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          int minLength,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) {

            // Registers a notifier although the summary says validator; only the builder is
            // null-checked.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // Same positive-minimum rule.
            if(minLength <= 0) throw new ArgumentOutOfRangeException(nameof(minLength));

            // Inclusive lower bound with the builder's WhenClause.
            var notifier = new StringLengthNotifier(new Range<int>(minLength, BoundaryType.Closed, Int32.MaxValue, BoundaryType.Closed), notifiable.WhenClause, message, notificationSeverity);
            // Registered on the wrapped Notifiable.
            notifiable.Notifiable.AddNotifier(notifier);

            // Later chained calls act without the condition.
            return notifiable.Notifiable;
        }

        // ------------------------------------------

        /// <summary>Add a lengthrange validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable NotShorterThan<TValidable>(
            this TValidable validable,
            int minLength,
            string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> =>
          NotShorterThan<TValidable>(validable, minLength, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a lengthrange validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> NotShorterThan(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          int minLength,
          string error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) =>
            NotShorterThan(validable, minLength, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a lengthrange notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyNotShorterThan<TNotifiable>(
          this TNotifiable notifiable,
          int minLength,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> =>
          NotifyNotShorterThan<TNotifiable>(notifiable, minLength, ChangeableString.Create(message), notificationSeverity);

        /// <summary>Add a lengthrange validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> NotShorterThan(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          int minLength,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) =>
          NotShorterThan(notifiable, minLength, ChangeableString.Create(message), notificationSeverity);

        // -----------------------------------------

        /// <summary>Add a lengthrange validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable ShorterThan<TValidable>(
            this TValidable validable,
            int maxLength,
            IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> {

            // Receiver null check precedes the limit check.
            if(validable == null) throw new ArgumentNullException(nameof(validable));
            // maxLength must be positive; with maxLength 1 and an Open upper bound only the empty
            // string would remain in range.
            if(maxLength <= 0) throw new ArgumentOutOfRangeException(nameof(maxLength));

            // Upper bound Open: maxLength 10 gives lengths 0 through 9, one less than
            // NotLongerThan(10), which admits 10.
            var lengthRangeValidator = new StringLengthValidator(new Range<int>(0, BoundaryType.Closed, maxLength, BoundaryType.Open), error, onErrorBehavior);
            // Added to the receiver's validators.
            validable.AddValidator(lengthRangeValidator);

            // Receiver returned with its concrete type.
            return validable;
        }

        /// <summary>Add a lengthrange validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> ShorterThan(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          int maxLength,
          IChangeableString error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) {

            // Builder null check only.
            if(validable == null) throw new ArgumentNullException(nameof(validable));
            // Same positive-limit rule.
            if(maxLength <= 0) throw new ArgumentOutOfRangeException(nameof(maxLength));

            // Exclusive upper bound as in the receiver form, plus the builder's WhenClause.
            var lengthRangeValidator = new StringLengthValidator(new Range<int>(0, BoundaryType.Closed, maxLength, BoundaryType.Open), validable.WhenClause, error, onErrorBehavior);
            // Registered on the wrapped Validable.
            validable.Validable.AddValidator(lengthRangeValidator);

            // Later calls go to the validable without this condition.
            return validable.Validable;
        }

        /// <summary>Add a lengthrange notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyShorterThan<TNotifiable>(
          this TNotifiable notifiable,
          int maxLength,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> {

            // Null notifiable rejected first.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // maxLength 0 or below throws.
            if(maxLength <= 0) throw new ArgumentOutOfRangeException(nameof(maxLength));

            // Exclusive upper bound: maxLength 4 gives lengths 0 to 3.
            var notifier = new StringLengthNotifier(new Range<int>(0, BoundaryType.Closed, maxLength, BoundaryType.Open), message, notificationSeverity);
            // Added to the receiver.
            notifiable.AddNotifier(notifier);

            // Returns the receiver.
            return notifiable;
        }

        /// <summary>Add a lengthrange validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> ShorterThan(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          int maxLength,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) {

            // Registers a notifier despite the validator summary; builder null-checked first.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));
            // Same positive-limit rule.
            if(maxLength <= 0) throw new ArgumentOutOfRangeException(nameof(maxLength));

            // Exclusive upper bound with the builder's WhenClause.
            var notifier = new StringLengthNotifier(new Range<int>(0, BoundaryType.Closed, maxLength, BoundaryType.Open), notifiable.WhenClause, message, notificationSeverity);
            // Added to the wrapped Notifiable.
            notifiable.Notifiable.AddNotifier(notifier);

            // Later calls act without the condition.
            return notifiable.Notifiable;
        }

        // ------------------------------------------

        /// <summary>Add a lengthrange validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable ShorterThan<TValidable>(
            this TValidable validable,
            int maxLength,
            string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> {

            // Unlike the other plain-string overloads, this one does not forward to its
            // IChangeableString twin; its checks are repeated here and must be kept in step by
            // hand.
            if(validable == null) throw new ArgumentNullException(nameof(validable));
            // Same non-positive rejection as the IChangeableString overload.
            if(maxLength <= 0) throw new ArgumentOutOfRangeException(nameof(maxLength));

            // The error text is wrapped inline with ChangeableString.Create; the range is the same
            // as the twin's, 0 inclusive to maxLength exclusive.
            var lengthRangeValidator = new StringLengthValidator(new Range<int>(0, BoundaryType.Closed, maxLength, BoundaryType.Open), ChangeableString.Create(error), onErrorBehavior);
            // Registered on the receiver.
            validable.AddValidator(lengthRangeValidator);

            // Receiver returned with its own type.
            return validable;
        }

        /// <summary>Add a lengthrange validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> ShorterThan(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          int maxLength, string error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) {

            // This builder string overload also builds its validator directly instead of
            // forwarding.
            if(validable == null) throw new ArgumentNullException(nameof(validable));
            // Same positive-limit rule as the other ShorterThan forms.
            if(maxLength <= 0) throw new ArgumentOutOfRangeException(nameof(maxLength));

            // Same exclusive upper bound, WhenClause and wrapped message combined here.
            var lengthRangeValidator = new StringLengthValidator(new Range<int>(0, BoundaryType.Closed, maxLength, BoundaryType.Open), validable.WhenClause, ChangeableString.Create(error), onErrorBehavior);
            // Added to the builder's Validable.
            validable.Validable.AddValidator(lengthRangeValidator);

            // Later calls go to the validable without this WhenClause.
            return validable.Validable;
        }

        /// <summary>Add a lengthrange notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyShorterThan<TNotifiable>(
          this TNotifiable notifiable,
          int maxLength,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> =>
            NotifyShorterThan<TNotifiable>(notifiable, maxLength, ChangeableString.Create(message), notificationSeverity);

        /// <summary>Add a lengthrange validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> ShorterThan(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          int maxLength,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) =>
            ShorterThan(notifiable, maxLength, ChangeableString.Create(message), notificationSeverity);

        // ------------------------------------------

        /// <summary>Add a stringpattern validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable Matches<TValidable>(
            this TValidable validable,
            string pattern,
            IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> {
            // Only the receiver is null-checked; the pattern is not checked here.
            if(validable == null) throw new ArgumentNullException(nameof(validable));

            // The pattern string goes unchanged to StringPatternValidator, which decides how it is
            // read and matched.
            var StringPatternValidator = new StringPatternValidator(pattern, error, onErrorBehavior);
            // Added to the receiver's validators.
            validable.AddValidator(StringPatternValidator);

            // Receiver returned for chaining.
            return validable;
        }

        /// <summary>Add a stringpattern validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> Matches(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          string pattern,
          IChangeableString error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) {

            // Only the builder is null-checked.
            if(validable == null) throw new ArgumentNullException(nameof(validable));

            // The pattern and the builder's WhenClause both go into the validator.
            var StringPatternValidator = new StringPatternValidator(pattern, validable.WhenClause, error, onErrorBehavior);
            // Registered on the wrapped Validable.
            validable.Validable.AddValidator(StringPatternValidator);

            // Following calls target the validable directly.
            return validable.Validable;
        }

        /// <summary>Add a stringpattern notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyMatches<TNotifiable>(
          this TNotifiable notifiable,
          string pattern,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> {
            // Null notifiable rejected; the pattern is passed on unchecked.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));

            // StringPatternNotifier gets the pattern as given.
            var notifier = new StringPatternNotifier(pattern, message, notificationSeverity);
            // Added to the receiver's notifiers.
            notifiable.AddNotifier(notifier);

            // Returns the receiver.
            return notifiable;
        }

        /// <summary>Add a stringpattern validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> Matches(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          string pattern,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) {

            // Registers a notifier despite the validator summary; only the builder is
            // null-checked.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));

            // Pattern and WhenClause both go into the notifier.
            var notifier = new StringPatternNotifier(pattern, notifiable.WhenClause, message, notificationSeverity);
            // Added to the wrapped Notifiable.
            notifiable.Notifiable.AddNotifier(notifier);

            // Later calls act without the condition.
            return notifiable.Notifiable;
        }

        // ------------------------------------------

        /// <summary>Add a stringpattern validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable Matches<TValidable>(
            this TValidable validable,
            string pattern,
            string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> =>
            Matches<TValidable>(validable, pattern, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a stringpattern validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> Matches(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          string pattern,
          string error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) =>
            Matches(validable, pattern, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a stringpattern notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyMatches<TNotifiable>(
          this TNotifiable notifiable,
          string pattern,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> =>
            NotifyMatches<TNotifiable>(notifiable, pattern, ChangeableString.Create(message), notificationSeverity);

        /// <summary>Add a stringpattern validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> Matches(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          string pattern,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) =>
            Matches(notifiable, pattern, ChangeableString.Create(message), notificationSeverity);

        // ------------------------------------------

        /// <summary>Add a emailaddress validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable IsEmailAddress<TValidable>(
            this TValidable validable,
            IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> {
            // Receiver null check; there are no other arguments to check here.
            if(validable == null) throw new ArgumentNullException(nameof(validable));

            // EmailAddressValidator gets only the message and behavior, so the address rule comes
            // entirely from that class.
            var emailAddressValidator = new EmailAddressValidator(error, onErrorBehavior);
            // Added alongside existing validators.
            validable.AddValidator(emailAddressValidator);

            // Receiver returned with its concrete type.
            return validable;
        }

        /// <summary>Add a emailaddress validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> IsEmailAddress(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          IChangeableString error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) {

            // Builder null check only.
            if(validable == null) throw new ArgumentNullException(nameof(validable));

            // The builder's WhenClause is passed ahead of the message.
            var emailAddressValidator = new EmailAddressValidator(validable.WhenClause, error, onErrorBehavior);
            // Registered on the wrapped Validable.
            validable.Validable.AddValidator(emailAddressValidator);

            // Later calls target the validable without the condition.
            return validable.Validable;
        }

        /// <summary>Add a emailaddress notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyIsEmailAddress<TNotifiable>(
          this TNotifiable notifiable,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> {
            // Null notifiable rejected before the notifier is built.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));

            // Message and severity (Info by default) are all this notifier receives.
            var notifier = new EmailAddressNotifier(message, notificationSeverity);
            // Added to the receiver.
            notifiable.AddNotifier(notifier);

            // Returns the receiver for chaining.
            return notifiable;
        }

        /// <summary>Add a emailaddress validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> IsEmailAddress(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          IChangeableString message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) {

            // Registers a notifier despite the validator summary; builder null-checked first.
            if(notifiable == null) throw new ArgumentNullException(nameof(notifiable));

            // WhenClause from the builder becomes the notifier's condition.
            var notifier = new EmailAddressNotifier(notifiable.WhenClause, message, notificationSeverity);
            // Added to the wrapped Notifiable.
            notifiable.Notifiable.AddNotifier(notifier);

            // Returns the Notifiable, so later calls no longer carry this WhenClause.
            return notifiable.Notifiable;
        }

        // ------------------------------------------

        /// <summary>Add a emailaddress validator for this IValidable&lt;TValue&gt;</summary>
        public static TValidable IsEmailAddress<TValidable>(
            this TValidable validable,
            string error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<string> =>
            IsEmailAddress<TValidable>(validable, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a emailaddress validator for ValidatorBuilder&lt;TValue&gt;</summary>
        public static IValidable<string> IsEmailAddress(
          this ValidableExtensions.ValidatorBuilder<string> validable,
          string error,
          OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation) =>
            IsEmailAddress(validable, ChangeableString.Create(error), onErrorBehavior);

        /// <summary>Add a emailaddress notifier for this INotifiable&lt;TValue&gt;</summary>
        public static TNotifiable NotifyIsEmailAddress<TNotifiable>(
          this TNotifiable notifiable,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<string> =>
            NotifyIsEmailAddress<TNotifiable>(notifiable, ChangeableString.Create(message), notificationSeverity);

        /// <summary>Add a emailaddress validator for NotifierBuilder&lt;TValue&gt;</summary>
        public static INotifiable<string> IsEmailAddress(
          this ValidableExtensions.NotifierBuilder<string> notifiable,
          string message,
          NotificationSeverity notificationSeverity = NotificationSeverity.Info) =>
            IsEmailAddress(notifiable, ChangeableString.Create(message), notificationSeverity);
    }
}
