using System;
using System.Windows.Input;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.ScreenElements.General
{
	/// <summary>
	///  an interface for models with this functionality.
	/// </summary>
	public interface IConfirmableElement
	{
		/// <summary>
		///  the command to be triggered when the element is to be confirmed
		/// </summary>
		ICommand ConfirmCommand { get; }

		/// <summary>
		///  A property indicating whether this has been confirmed or not
		/// </summary>
		ViewModelProperty<Boolean> IsConfirmed { get; }
	}
}
