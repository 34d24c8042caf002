using NorreRo.CommonUi.Screens.SelectEquipment.Options;

namespace NorreRo.CommonUi.Screens.SelectEquipment.Abstractions
{
	/// <summary>
	/// Provide factory for select equipment view model.
	/// </summary>
	public interface ISelectEquipmentViewModelFactory
	{
		/// <summary>
		/// Create ready to use instance of ViewModel.
		/// </summary>
		/// <param name="options">Options to configure provided ViewModel.</param>
		/// <returns>Instance of viewmodel.</returns>
		ISelectEquipmentViewModel Create(SelectEquipmentOptions options);
	}
}
