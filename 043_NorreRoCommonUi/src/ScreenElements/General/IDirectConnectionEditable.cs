using System;
using System.Windows.Input;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.ScreenElements.General
{
	/// <summary>
	///  an interface for models that are possibly bound to direct connection.
	/// </summary>
	public interface IDirectConnectionEditable : IEditableElement
	{
		/// <summary>
		///  a command to be triggered when a new direct connection reading is required.
		/// </summary>
		ICommand GetDeviceReadingCommand { get; }

		/// <summary>
		///  a property indicating whether the direct connection is to be enabled or not.
		/// </summary>
		ViewModelProperty<Boolean> DirectConnectionEnabled { get; }
	}
}
