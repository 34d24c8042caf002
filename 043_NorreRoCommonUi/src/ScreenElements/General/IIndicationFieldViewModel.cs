using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.ScreenElements.General
{
	/// <typeparam name="TIndication"> The type of the indication of the element from the weighing device.</typeparam>
	/// <typeparam name="TUoM"> The type of the selected unit of measure.</typeparam>
	/// <seealso cref="NorreRo.CommonUi.ScreenElements.General.IIndicationFieldViewModel{TIndication, TUoM}"/>
	/// <summary>
	///  An interface to be implemented by the models created for the IndicationFieldViewModel class.
	/// </summary>
	public interface IIndicationFieldViewModel<TIndication, TUoM> : IManualEditable,
		IEditableElement,
		IDirectConnectionEditable,
		IConfirmableElement,
		IDeviceRangeVaryingElement
		where TIndication : IViewModelProperty
	{
		/// <summary>
		///  The indication of the element from the weighing device.
		/// </summary>
		TIndication Indication { get; }

		/// <summary>
		///  The selected unit of measure.
		/// </summary>
		TUoM UnitOfMeasure { get; }
	}
}
