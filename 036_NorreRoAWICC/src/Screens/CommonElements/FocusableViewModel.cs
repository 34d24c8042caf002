/*
 * Adds a focus-validity flag to a hub-validable model, and this flag takes part in validity only
 * until the model is marked completed.
 */
namespace NorreRo.AWICC.Screens.CommonElements
{
	using Castle.Core.Logging;
	using NorreRo.Engine.ViewModels;
	using PRIRONOR.Translations;
	using System;

	public abstract class FocusableViewModel : HubValidableModel
	{
		#region private and backing properties

		private Boolean _isFocusValid;

		#endregion

		#region public properties

		public Boolean IsFocusValid
		{
			get { return _isFocusValid; }
			set
			{
				_isFocusValid = value;
				// Raises a property change and a validation status change, because IsValid depends
				// on this flag.
				RaisePropertyChanged("IsFocusValid");
				RaiseValidationStatusChanged();
			}
		}

		public Boolean IsCompleted { get; protected set; }

		/// <summary>
		/// Example: when IsCompleted is false, base.IsValid is true and IsFocusValid is false, the
		/// model is invalid; once IsCompleted becomes true, only base.IsValid counts.
		/// </summary>
		public override Boolean IsValid => IsCompleted ? base.IsValid : base.IsValid && IsFocusValid;

		#endregion

		#region constructors

		protected FocusableViewModel(ILogger logger, Translation translations) : base(logger, translations, null)
		{
		}

		#endregion
	}
}
