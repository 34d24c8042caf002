using System;
using PRIRONOR.WPF.MVVM.Notifiers;
using PRIRONOR.WPF.MVVM.Validators;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
	/// <summary>
	/// Every rule here turns a one-sided or two-sided limit into a Range&lt;int&gt; and hands it to
	/// a RangeValidator or a RangeNotifier. A missing side is filled with int.MinValue or
	/// int.MaxValue, always with a closed boundary, so no whole number lies beyond that side. Each
	/// limit comes in four shapes. The generic TValidable and TNotifiable overloads return the same
	/// object they were called on. The ValidatorBuilder and NotifierBuilder overloads also pass the
	/// builder's WhenClause and return the builder's inner Validable or Notifiable. The string
	/// overloads wrap the text with ChangeableString.Create and call the IChangeableString overload
	/// of the same shape.
	/// </summary>
	public static class IntValidableExtensions
	{
		#region int LessThan

		/// <summary>
		/// Validates that a value is less than specified one.
		/// </summary>
		/// <typeparam name="TValidable">Type of the IValidable that is extended.</typeparam>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static TValidable LessThan<TValidable>(this TValidable validable, int maxValue, IChangeableString error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<int>
		{
			// The null check runs before AddValidator, so a null extended object fails with
			// ArgumentNullException and no validator is built.
			if (validable == null)
			{
				throw new ArgumentNullException(nameof(validable));
			}

			// The upper boundary is open, so maxValue itself falls outside the range. For example,
			// LessThan(10) builds [int.MinValue, 10): 9 is inside and 10 is outside. The lower
			// side is closed on int.MinValue, so every smaller whole number is inside,
			// int.MinValue included. This overload passes no WhenClause, unlike the builder
			// overload below.
			validable.AddValidator(new RangeValidator<int>(new Range<int>(int.MinValue, BoundaryType.Closed, maxValue, BoundaryType.Open),
				error, onErrorBehavior));

			// This returns the same instance typed as TValidable, so the caller keeps the concrete
			// type and can chain further typed calls.
			return validable;
		}

		/// <summary>
		/// Validates that a value is less than specified one.
		/// </summary>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">OnErrorBehavior.Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static IValidable<int> LessThan(this ValidableExtensions.ValidatorBuilder<int> validable, int maxValue, IChangeableString error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation)
		{
			// The builder is checked here, but its Validable property is not. The AddValidator
			// call relies on whatever the builder holds.
			if (validable == null)
			{
				throw new ArgumentNullException("validable");
			}

			// This builds the same [int.MinValue, maxValue) range as the generic LessThan. It also
			// forwards validable.WhenClause into the RangeValidator, so the condition collected by
			// the builder travels with this rule.
			validable.Validable.AddValidator(new RangeValidator<int>(new Range<int>(int.MinValue, BoundaryType.Closed, maxValue, BoundaryType.Open), validable.WhenClause,
				error, onErrorBehavior));

			// This returns the builder's inner Validable, not the builder. Further chained calls
			// therefore act on the validable object itself, not on the condition.
			return validable.Validable;
		}

		/// <summary>
		/// Notifies when a value is less than specified one.
		/// </summary>
		/// <typeparam name="TNotifiable">Type of the INotifiable that is extended.</typeparam>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static TNotifiable NotifyLessThan<TNotifiable>(this TNotifiable notifiable, int maxValue,
			IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<int>
		{
			if (notifiable == null)
			{
				throw new ArgumentNullException(nameof(notifiable));
			}

			// The notifier gets exactly the range the LessThan validator uses: [int.MinValue,
			// maxValue), open at maxValue. Any change to the boundaries should be made in both
			// places, so that a notice and an error with the same limit agree on the value equal
			// to maxValue.
			notifiable.AddNotifier(new RangeNotifier<int>(new Range<int>(int.MinValue, BoundaryType.Closed, maxValue, BoundaryType.Open), message, notificationSeverity));

			return notifiable;
		}

		/// <summary>
		/// Notifies when a value is less than specified one.
		/// </summary>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static INotifiable<int> LessThan(this ValidableExtensions.NotifierBuilder<int> notifiable, int maxValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			if (notifiable == null)
			{
				throw new ArgumentNullException(nameof(notifiable));
			}

			// The notifier builder overload is named LessThan, not NotifyLessThan, so which one
			// runs depends on the builder type it is called on. It forwards notifiable.WhenClause
			// in the same position the validator builder uses.
			notifiable.Notifiable.AddNotifier(new RangeNotifier<int>(new Range<int>(int.MinValue, BoundaryType.Closed, maxValue, BoundaryType.Open), notifiable.WhenClause, message, notificationSeverity));

			// Like the validator builder, this returns the inner Notifiable, so chaining continues
			// on the notifiable object.
			return notifiable.Notifiable;
		}

		/// <summary>
		/// Validates that a value is less than specified one.
		/// </summary>
		/// <typeparam name="TValidable">Type of the IValidable that is extended.</typeparam>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static TValidable LessThan<TValidable>(this TValidable validable, int maxValue, string error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<int>
		{
			// The text is wrapped first and the IChangeableString overload is called. The null
			// check on validable therefore happens in that overload, after ChangeableString.Create
			// has already run on the error text.
			return LessThan(validable, maxValue, ChangeableString.Create(error), onErrorBehavior);
		}

		/// <summary>
		/// Validates that a value is less than specified one.
		/// </summary>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">OnErrorBehavior.Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static IValidable<int> LessThan(this ValidableExtensions.ValidatorBuilder<int> validable, int maxValue, string error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation)
		{
			// This resolves to the ValidatorBuilder overload that takes IChangeableString, because
			// the first argument is typed as the builder. That overload keeps the WhenClause.
			return LessThan(validable, maxValue, ChangeableString.Create(error), onErrorBehavior);
		}

		/// <summary>
		/// Notifies when a value is less than specified one.
		/// </summary>
		/// <typeparam name="TNotifiable">Type of the INotifiable that is extended.</typeparam>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static TNotifiable NotifyLessThan<TNotifiable>(this TNotifiable notifiable, int maxValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
			where TNotifiable : INotifiable<int>
		{
			// This delegates to the IChangeableString NotifyLessThan, which holds the null check
			// and the range.
			return NotifyLessThan(notifiable, maxValue, ChangeableString.Create(message), notificationSeverity);
		}

		/// <summary>
		/// Notifies when a value is less than specified one.
		/// </summary>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static INotifiable<int> LessThan(this ValidableExtensions.NotifierBuilder<int> notifiable, int maxValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			// This delegates to the builder LessThan that takes IChangeableString, so the
			// WhenClause is kept for string messages too.
			return LessThan(notifiable, maxValue, ChangeableString.Create(message), notificationSeverity);
		}
		#endregion int LessThan

		#region int NotMoreThan

		/// <summary>
		/// Validates that a value is not more than specified one.
		/// </summary>
		/// <typeparam name="TValidable">Type of the IValidable that is extended.</typeparam>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static TValidable NotMoreThan<TValidable>(this TValidable validable, int maxValue, IChangeableString error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<int>
		{
			// The extended object must not be null. Otherwise ArgumentNullException is thrown
			// before anything is added.
			if (validable == null)
			{
				throw new ArgumentNullException(nameof(validable));
			}

			// Both boundaries are closed, so maxValue itself is allowed. For example,
			// NotMoreThan(10) builds [int.MinValue, 10]: 10 is inside and 11 is outside. This
			// differs from LessThan only in the upper BoundaryType.
			validable.AddValidator(new RangeValidator<int>(new Range<int>(int.MinValue, BoundaryType.Closed, maxValue, BoundaryType.Closed),
				error, onErrorBehavior));

			return validable;
		}

		/// <summary>
		/// Validates that a value is not more than specified one.
		/// </summary>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">OnErrorBehavior.Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static IValidable<int> NotMoreThan(this ValidableExtensions.ValidatorBuilder<int> validable, int maxValue, IChangeableString error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation)
		{
			if (validable == null)
			{
				throw new ArgumentNullException(nameof(validable));
			}

			// The closed range is the same one the generic NotMoreThan uses, plus the builder's
			// WhenClause.
			validable.Validable.AddValidator(new RangeValidator<int>(new Range<int>(int.MinValue, BoundaryType.Closed, maxValue, BoundaryType.Closed), validable.WhenClause,
				error, onErrorBehavior));

			// Chaining continues on the inner Validable, not on the builder.
			return validable.Validable;
		}

		/// <summary>
		/// Notifies when a value is not more than specified one.
		/// </summary>
		/// <typeparam name="TNotifiable">Type of the INotifiable that is extended.</typeparam>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static TNotifiable NotifyNotMoreThan<TNotifiable>(this TNotifiable notifiable, int maxValue,
			IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<int>
		{
			if (notifiable == null)
			{
				throw new ArgumentNullException(nameof(notifiable));
			}

			// This uses the same closed [int.MinValue, maxValue] range as the NotMoreThan
			// validator. Keep the two in step.
			notifiable.AddNotifier(new RangeNotifier<int>(new Range<int>(int.MinValue, BoundaryType.Closed, maxValue, BoundaryType.Closed), message, notificationSeverity));

			return notifiable;
		}

		/// <summary>
		/// Notifies when a value is not more than specified one.
		/// </summary>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static INotifiable<int> NotMoreThan(this ValidableExtensions.NotifierBuilder<int> notifiable, int maxValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			if (notifiable == null)
			{
				throw new ArgumentNullException(nameof(notifiable));
			}

			// The builder overload for notifiers is named NotMoreThan and forwards
			// notifiable.WhenClause with the same closed range.
			notifiable.Notifiable.AddNotifier(new RangeNotifier<int>(new Range<int>(int.MinValue, BoundaryType.Closed, maxValue, BoundaryType.Closed), notifiable.WhenClause, message, notificationSeverity));

			return notifiable.Notifiable;
		}

		/// <summary>
		/// Validates that a value is not more than specified one.
		/// </summary>
		/// <typeparam name="TValidable">Type of the IValidable that is extended.</typeparam>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static TValidable NotMoreThan<TValidable>(this TValidable validable, int maxValue, string error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<int>
		{
			// This wraps the text and delegates. The range and the null check live only in the
			// IChangeableString overload.
			return NotMoreThan(validable, maxValue, ChangeableString.Create(error), onErrorBehavior);
		}

		/// <summary>
		/// Validates that a value is not more than specified one.
		/// </summary>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">OnErrorBehavior.Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static IValidable<int> NotMoreThan(this ValidableExtensions.ValidatorBuilder<int> validable, int maxValue, string error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation)
		{
			// The builder is the first argument, so this goes to the builder IChangeableString
			// overload and keeps the WhenClause.
			return NotMoreThan(validable, maxValue, ChangeableString.Create(error), onErrorBehavior);
		}

		/// <summary>
		/// Notifies when a value is not more than specified one.
		/// </summary>
		/// <typeparam name="TNotifiable">Type of the INotifiable that is extended.</typeparam>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static TNotifiable NotifyNotMoreThan<TNotifiable>(this TNotifiable notifiable, int maxValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
			where TNotifiable : INotifiable<int>
		{
			// This delegates to NotifyNotMoreThan with IChangeableString.
			return NotifyNotMoreThan(notifiable, maxValue, ChangeableString.Create(message), notificationSeverity);
		}

		/// <summary>
		/// Notifies when a value is not more than specified one.
		/// </summary>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static INotifiable<int> NotMoreThan(this ValidableExtensions.NotifierBuilder<int> notifiable, int maxValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			// This delegates to the builder NotMoreThan with IChangeableString, so the WhenClause
			// is kept.
			return NotMoreThan(notifiable, maxValue, ChangeableString.Create(message), notificationSeverity);
		}
		#endregion int NotMoreThan

		#region int MoreThan

		/// <summary>
		/// Validates that a value is greater than specified one.
		/// </summary>
		/// <typeparam name="TValidable">Type of the IValidable that is extended.</typeparam>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static TValidable MoreThan<TValidable>(this TValidable validable, int minValue, IChangeableString error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<int>
		{
			// A null extended object throws ArgumentNullException before the validator is created.
			if (validable == null)
			{
				throw new ArgumentNullException(nameof(validable));
			}

			// The lower boundary is open, so minValue itself falls outside the range. For example,
			// MoreThan(0) builds (0, int.MaxValue]: 1 is inside and 0 is outside. The upper side
			// is closed on int.MaxValue, so int.MaxValue itself is inside.
			validable.AddValidator(new RangeValidator<int>(new Range<int>(minValue, BoundaryType.Open, int.MaxValue, BoundaryType.Closed),
				error, onErrorBehavior));

			return validable;
		}

		/// <summary>
		/// Validates that a value is greater than specified one.
		/// </summary>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">OnErrorBehavior.Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static IValidable<int> MoreThan(this ValidableExtensions.ValidatorBuilder<int> validable, int minValue, IChangeableString error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation)
		{
			if (validable == null)
			{
				throw new ArgumentNullException("validable");
			}

			// This uses the same (minValue, int.MaxValue] range as the generic MoreThan, plus the
			// builder's WhenClause.
			validable.Validable.AddValidator(new RangeValidator<int>(new Range<int>(minValue, BoundaryType.Open, int.MaxValue, BoundaryType.Closed), validable.WhenClause,
				error, onErrorBehavior));

			// This returns the inner Validable, so further chaining continues on the validable
			// object.
			return validable.Validable;
		}

		/// <summary>
		/// Notifies when a value is greater than specified one.
		/// </summary>
		/// <typeparam name="TNotifiable">Type of the INotifiable that is extended.</typeparam>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static TNotifiable NotifyMoreThan<TNotifiable>(this TNotifiable notifiable, int minValue,
			IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<int>
		{
			if (notifiable == null)
			{
				throw new ArgumentNullException(nameof(notifiable));
			}

			// The notifier gets the same range as the MoreThan validator: (minValue,
			// int.MaxValue], open at minValue.
			notifiable.AddNotifier(new RangeNotifier<int>(new Range<int>(minValue, BoundaryType.Open, int.MaxValue, BoundaryType.Closed), message, notificationSeverity));

			return notifiable;
		}

		/// <summary>
		/// Notifies when a value is greater than specified one.
		/// </summary>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static INotifiable<int> MoreThan(this ValidableExtensions.NotifierBuilder<int> notifiable, int minValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			if (notifiable == null)
			{
				throw new ArgumentNullException(nameof(notifiable));
			}

			// The builder overload for notifiers is named MoreThan and forwards
			// notifiable.WhenClause.
			notifiable.Notifiable.AddNotifier(new RangeNotifier<int>(new Range<int>(minValue, BoundaryType.Open, int.MaxValue, BoundaryType.Closed), notifiable.WhenClause, message, notificationSeverity));

			return notifiable.Notifiable;
		}

		/// <summary>
		/// Validates that a value is greater than specified one.
		/// </summary>
		/// <typeparam name="TValidable">Type of the IValidable that is extended.</typeparam>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static TValidable MoreThan<TValidable>(this TValidable validable, int minValue, string error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<int>
		{
			// This wraps the text and delegates to the IChangeableString overload, which holds the
			// check and the range.
			return MoreThan(validable, minValue, ChangeableString.Create(error), onErrorBehavior);
		}

		/// <summary>
		/// Validates that a value is greater than specified one.
		/// </summary>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">OnErrorBehavior.Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static IValidable<int> MoreThan(this ValidableExtensions.ValidatorBuilder<int> validable, int minValue, string error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation)
		{
			// This resolves to the builder overload, so the WhenClause is kept.
			return MoreThan(validable, minValue, ChangeableString.Create(error), onErrorBehavior);
		}

		/// <summary>
		/// Notifies when a value is greater than specified one.
		/// </summary>
		/// <typeparam name="TNotifiable">Type of the INotifiable that is extended.</typeparam>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static TNotifiable NotifyMoreThan<TNotifiable>(this TNotifiable notifiable, int minValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
			where TNotifiable : INotifiable<int>
		{
			// This delegates to NotifyMoreThan with IChangeableString.
			return NotifyMoreThan(notifiable, minValue, ChangeableString.Create(message), notificationSeverity);
		}

		/// <summary>
		/// Notifies when a value is greater than specified one.
		/// </summary>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static INotifiable<int> MoreThan(this ValidableExtensions.NotifierBuilder<int> notifiable, int minValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			// This delegates to the builder MoreThan with IChangeableString.
			return MoreThan(notifiable, minValue, ChangeableString.Create(message), notificationSeverity);
		}
		#endregion int MoreThan

		#region int NonNotLessThan

		/// <summary>
		/// Validates that a value is not less than specified one.
		/// </summary>
		/// <typeparam name="TValidable">Type of the IValidable that is extended.</typeparam>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static TValidable NotLessThan<TValidable>(this TValidable validable, int minValue, IChangeableString error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<int>
		{
			// A null extended object throws ArgumentNullException before the validator is created.
			if (validable == null)
			{
				throw new ArgumentNullException(nameof(validable));
			}

			// Both boundaries are closed, so minValue itself is allowed. For example,
			// NotLessThan(0) builds [0, int.MaxValue]: 0 is inside and -1 is outside. This differs
			// from MoreThan only in the lower BoundaryType.
			validable.AddValidator(new RangeValidator<int>(new Range<int>(minValue, BoundaryType.Closed, int.MaxValue, BoundaryType.Closed),
				error, onErrorBehavior));

			return validable;
		}

		/// <summary>
		/// Validates that a value is not less than specified one.
		/// </summary>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">OnErrorBehavior.Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static IValidable<int> NotLessThan(this ValidableExtensions.ValidatorBuilder<int> validable, int minValue, IChangeableString error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation)
		{
			if (validable == null)
			{
				throw new ArgumentNullException("validable");
			}

			// This uses the same closed [minValue, int.MaxValue] range, plus the builder's
			// WhenClause.
			validable.Validable.AddValidator(new RangeValidator<int>(new Range<int>(minValue, BoundaryType.Closed, int.MaxValue, BoundaryType.Closed), validable.WhenClause,
				error, onErrorBehavior));

			// This returns the inner Validable, not the builder.
			return validable.Validable;
		}

		/// <summary>
		/// Notifies when a value is not less than specified one.
		/// </summary>
		/// <typeparam name="TNotifiable">Type of the INotifiable that is extended.</typeparam>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static TNotifiable NotifyNotLessThan<TNotifiable>(this TNotifiable notifiable, int minValue,
			IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<int>
		{
			if (notifiable == null)
			{
				throw new ArgumentNullException(nameof(notifiable));
			}

			// This is the same closed range as the NotLessThan validator. Keep the two in step.
			notifiable.AddNotifier(new RangeNotifier<int>(new Range<int>(minValue, BoundaryType.Closed, int.MaxValue, BoundaryType.Closed), message, notificationSeverity));

			return notifiable;
		}

		/// <summary>
		/// Notifies when a value is not less than specified one.
		/// </summary>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static INotifiable<int> NotLessThan(this ValidableExtensions.NotifierBuilder<int> notifiable, int minValue, IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			if (notifiable == null)
			{
				throw new ArgumentNullException(nameof(notifiable));
			}

			// The builder overload for notifiers is named NotLessThan and forwards
			// notifiable.WhenClause.
			notifiable.Notifiable.AddNotifier(new RangeNotifier<int>(new Range<int>(minValue, BoundaryType.Closed, int.MaxValue, BoundaryType.Closed), notifiable.WhenClause, message, notificationSeverity));

			return notifiable.Notifiable;
		}

		/// <summary>
		/// Validates that a value is not less than specified one.
		/// </summary>
		/// <typeparam name="TValidable">Type of the IValidable that is extended.</typeparam>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static TValidable NotLessThan<TValidable>(this TValidable validable, int minValue, string error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<int>
		{
			// This wraps the text and delegates to the IChangeableString overload.
			return NotLessThan(validable, minValue, ChangeableString.Create(error), onErrorBehavior);
		}

		/// <summary>
		/// Validates that a value is not less than specified one.
		/// </summary>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">OnErrorBehavior.Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static IValidable<int> NotLessThan(this ValidableExtensions.ValidatorBuilder<int> validable, int minValue, string error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation)
		{
			// This resolves to the builder overload, so the WhenClause is kept.
			return NotLessThan(validable, minValue, ChangeableString.Create(error), onErrorBehavior);
		}

		/// <summary>
		/// Notifies when a value is not less than specified one.
		/// </summary>
		/// <typeparam name="TNotifiable">Type of the INotifiable that is extended.</typeparam>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static TNotifiable NotifyNotLessThan<TNotifiable>(this TNotifiable notifiable, int minValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
			where TNotifiable : INotifiable<int>
		{
			// This delegates to NotifyNotLessThan with IChangeableString.
			return NotifyNotLessThan(notifiable, minValue, ChangeableString.Create(message), notificationSeverity);
		}

		/// <summary>
		/// Notifies when a value is not less than specified one.
		/// </summary>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static INotifiable<int> NotLessThan(this ValidableExtensions.NotifierBuilder<int> notifiable, int minValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			// This delegates to the builder NotLessThan with IChangeableString.
			return NotLessThan(notifiable, minValue, ChangeableString.Create(message), notificationSeverity);
		}
		#endregion int NonNotLessThan

		#region int InRange

		/// <summary>
		/// Validates that a value is between two specified ones (including).
		/// </summary>
		/// <typeparam name="TValidable">Type of the IValidable that is extended.</typeparam>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static TValidable InRange<TValidable>(this TValidable validable, int minValue, int maxValue, IChangeableString error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<int>
		{
			// A null extended object throws ArgumentNullException before the range is built.
			if (validable == null)
			{
				throw new ArgumentNullException(nameof(validable));
			}

			// Both ends are closed, so both limits are allowed. For example, InRange(1, 5) builds
			// [1, 5]: 1 and 5 are inside, while 0 and 6 are outside. The order of minValue and
			// maxValue is not checked here; the pair goes to Range<int> exactly as given.
			validable.AddValidator(new RangeValidator<int>(new Range<int>(minValue, BoundaryType.Closed, maxValue, BoundaryType.Closed),
				error, onErrorBehavior));

			return validable;
		}

		/// <summary>
		/// Validates that a value is between two specified ones (including).
		/// </summary>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">OnErrorBehavior.Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static IValidable<int> InRange(this ValidableExtensions.ValidatorBuilder<int> validable, int minValue, int maxValue, IChangeableString error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation)
		{
			if (validable == null)
			{
				throw new ArgumentNullException("validable");
			}

			// This uses the same closed [minValue, maxValue] range, plus the builder's WhenClause.
			validable.Validable.AddValidator(new RangeValidator<int>(new Range<int>(minValue, BoundaryType.Closed, maxValue, BoundaryType.Closed), validable.WhenClause,
				error, onErrorBehavior));

			// This returns the inner Validable, so chaining continues on the validable object.
			return validable.Validable;
		}

		/// <summary>
		/// Notifies when a value is between two specified ones (including).
		/// </summary>
		/// <typeparam name="TNotifiable">Type of the INotifiable that is extended.</typeparam>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static TNotifiable NotifyInRange<TNotifiable>(this TNotifiable notifiable, int minValue, int maxValue,
			IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info) where TNotifiable : INotifiable<int>
		{
			if (notifiable == null)
			{
				throw new ArgumentNullException(nameof(notifiable));
			}

			// The notifier gets the same closed [minValue, maxValue] range as the InRange
			// validator.
			notifiable.AddNotifier(new RangeNotifier<int>(new Range<int>(minValue, BoundaryType.Closed, maxValue, BoundaryType.Closed), message, notificationSeverity));

			return notifiable;
		}

		/// <summary>
		/// Notifies when a value is between two specified ones (including).
		/// </summary>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static INotifiable<int> InRange(this ValidableExtensions.NotifierBuilder<int> notifiable, int minValue, int maxValue,
			IChangeableString message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			if (notifiable == null)
			{
				throw new ArgumentNullException(nameof(notifiable));
			}

			// The builder overload for notifiers is named InRange and forwards
			// notifiable.WhenClause.
			notifiable.Notifiable.AddNotifier(new RangeNotifier<int>(new Range<int>(minValue, BoundaryType.Closed, maxValue, BoundaryType.Closed), notifiable.WhenClause, message, notificationSeverity));

			return notifiable.Notifiable;
		}

		/// <summary>
		/// Validates that a value is between two specified ones (including).
		/// </summary>
		/// <typeparam name="TValidable">Type of the IValidable that is extended.</typeparam>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static TValidable InRange<TValidable>(this TValidable validable, int minValue, int maxValue, string error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation) where TValidable : IValidable<int>
		{
			// This wraps the text and delegates to the IChangeableString overload, which holds the
			// check and the range.
			return InRange(validable, minValue, maxValue, ChangeableString.Create(error), onErrorBehavior);
		}

		/// <summary>
		/// Validates that a value is between two specified ones (including).
		/// </summary>
		/// <param name="validable">The validable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="error">The error message, when the validation fail.
		/// It could be formated string, in this case first positional argument
		/// is the validated value and the second one is the boundary value.</param>
		/// <param name="onErrorBehavior">OnErrorBehavior.Specify the behavior when the validation fail - hotw to treat other validation rules (skip or continue).</param>
		/// <returns>
		/// Fluent inteface is supported, the validable object that is extended is returned.
		/// </returns>
		public static IValidable<int> InRange(this ValidableExtensions.ValidatorBuilder<int> validable, int minValue, int maxValue, string error, OnErrorBehavior
			onErrorBehavior = OnErrorBehavior.ContinueValidation)
		{
			// This resolves to the builder overload, so the WhenClause is kept.
			return InRange(validable, minValue, maxValue, ChangeableString.Create(error), onErrorBehavior);
		}

		/// <summary>
		/// Notifies when a value is between two specified ones (including).
		/// </summary>
		/// <typeparam name="TNotifiable">Type of the INotifiable that is extended.</typeparam>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static TNotifiable NotifyInRange<TNotifiable>(this TNotifiable notifiable, int minValue, int maxValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
			where TNotifiable : INotifiable<int>
		{
			// This delegates to NotifyInRange with IChangeableString.
			return NotifyInRange(notifiable, minValue, maxValue, ChangeableString.Create(message), notificationSeverity);
		}

		/// <summary>
		/// Notifies when a value is between two specified ones (including).
		/// </summary>
		/// <param name="notifiable">The notifiable object that is extended.</param>
		/// <param name="minValue">The minimal allowed value.</param>
		/// <param name="maxValue">The maximal allowed value.</param>
		/// <param name="message">The notification message.
		/// It could be formated string, in this case first positional argument
		/// is the value and the second one is the boundary value.</param>
		/// <param name="notificationSeverity">The severity of the notification.</param>
		/// <returns>
		/// Fluent inteface is supported, the notifiable object that is extended is returned.
		/// </returns>
		public static INotifiable<int> InRange(this ValidableExtensions.NotifierBuilder<int> notifiable, int minValue, int maxValue, string message, NotificationSeverity notificationSeverity = NotificationSeverity.Info)
		{
			// This delegates to the builder InRange with IChangeableString, so the WhenClause is
			// kept.
			return InRange(notifiable, minValue, maxValue, ChangeableString.Create(message), notificationSeverity);
		}
		#endregion int InRange
	}
}
