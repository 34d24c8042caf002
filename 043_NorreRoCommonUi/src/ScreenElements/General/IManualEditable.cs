using System;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.ScreenElements.General
{
	/// <summary>
	///  an interface for models with the manual edit functionality.
	/// </summary>
	public interface IManualEditable : IEditableElement
	{
		/// <summary>
		///  a property indicating whether the manual edit option is enabled or not.
		/// </summary>
		ViewModelProperty<Boolean?> ManualEditEnabled { get; }
	}
}
