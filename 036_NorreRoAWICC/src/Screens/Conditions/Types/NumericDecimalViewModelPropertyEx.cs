/*
 * A decimal input property that takes its display format and up/down step from a count of decimal
 * places, and can load its value from a validated result. RegisterNumericValidatedResult records
 * the result's validation state first. On success it sets the resolved value with the default
 * format. On failure it blanks the format string only when errors are present.
 */
using CSharpFunctionalExtensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;

namespace NorreRo.AWICC.Screens.Conditions.Types
{
	public class NumericDecimalViewModelPropertyEx : NumericViewModelPropertyEx<decimal>
	{
		/// <summary>
		/// Set in the constructors and overwritten by RegisterNumericValidatedResult when that
		/// method is given a count; the step and default format are computed only in the
		/// constructors.
		/// </summary>
		private int _defaultDecimalPlaces;
		/// <summary>
		/// Kept so that a later successful result can restore the format after a failure has
		/// blanked it.
		/// </summary>
		private readonly string _defaultFormatString;

		public NumericDecimalViewModelPropertyEx(Lockable<Numeric?> initialValue, string propertyName, Translation translation, int decimalPlaces = 0,
			ViewModelPropertyOptions options = ViewModelPropertyOptions.OnlyErrorsAsFirstValidation) 
			: base(propertyName, translation, options)
		{
			// A locked initial value makes the input read-only.
			IsEnabled = !initialValue.Locked;
			// Passing ValueChangeEvents.None loads the starting value without raising change
			// events.
			SetValue(initialValue.Value, ValueChangeEvents.None);

			_defaultDecimalPlaces = decimalPlaces;
			// This is a .NET fixed-point format: 2 places gives "F2", so 3.5 is shown as 3.50.
			_defaultFormatString = FormatString = $"F{decimalPlaces}";
			// The step for the up and down buttons is one unit of the last decimal place, e.g. 2
			// places gives a step of 0.01.
			Decrement = Increment = (decimal)Math.Pow(10, -_defaultDecimalPlaces);
		}

		/// <summary>
		/// Starts with no value but sets the same format and step as the constructor above.
		/// </summary>
		public NumericDecimalViewModelPropertyEx(string propertyName, Translation translation, int decimalPlaces = 0, ViewModelPropertyOptions options = ViewModelPropertyOptions.OnlyErrorsAsFirstValidation) 
			: base(propertyName, translation, options)
		{
			_defaultDecimalPlaces = decimalPlaces;
			_defaultFormatString = FormatString = $"F{decimalPlaces}";
			Decrement = Increment = (decimal)Math.Pow(10, -_defaultDecimalPlaces);
		}

		/// <summary>
		/// These overloads set no format string, step or decimal places here and leave them to the
		/// base class.
		/// </summary>
		public NumericDecimalViewModelPropertyEx(decimal initialValue, string propertyName, Translation translation, ViewModelPropertyOptions options = ViewModelPropertyOptions.OnlyErrorsAsFirstValidation) 
			: base(initialValue, propertyName, translation, options)
		{
		}

		public NumericDecimalViewModelPropertyEx(Func<ValidationError, bool> resultFilter, Translation translation, ViewModelPropertyOptions options = ViewModelPropertyOptions.OnlyErrorsAsFirstValidation) 
			: base(resultFilter, translation, options)
		{
		}

		public NumericDecimalViewModelPropertyEx(decimal initialValue, Func<ValidationError, bool> resultFilter, Translation translation, ViewModelPropertyOptions options = ViewModelPropertyOptions.OnlyErrorsAsFirstValidation) 
			: base(initialValue, resultFilter, translation, options)
		{
		}
		
		public bool RegisterNumericValidatedResult<TBoxed>(
			Result<TBoxed, IValidationState> result,
			Func<TBoxed, Numeric?> resolve,
			int? defaultDecimalPlaces = null,
			ValueChangeEvents events = ValueChangeEvents.None)
		{
			// The validation state is recorded before the null check on resolve, so HasErrors
			// below already reflects this result.
			RegisterValidatedResult(result.AsUnit());

			resolve = resolve ?? throw new ArgumentNullException(nameof(resolve));

			if(defaultDecimalPlaces != null)
			{
				_defaultDecimalPlaces = (int)defaultDecimalPlaces;
			}

			if (result.IsSuccess)
			{
				FormatString = _defaultFormatString;
				SetValue(resolve(result.Value), events);
			}
			else
			{
				// A failure with errors blanks the format string. A failure without errors keeps
				// the default format. In both cases the current value is left as it was.
				FormatString = HasErrors ? string.Empty : _defaultFormatString;
			}

			// Returns true only when the value was taken from the result.
			return result.IsSuccess;
		}
	}
}
