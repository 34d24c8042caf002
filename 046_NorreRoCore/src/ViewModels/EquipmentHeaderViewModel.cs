/*
 * Header for the equipment settings screen, carrying the given screen name.
 */
namespace NorreRo.Core.ViewModels {
	public class EquipmentHeaderViewModel : BaseHeaderViewModel {
		public EquipmentHeaderViewModel(SettingsViewModel viewModel, string screenName) : base(viewModel) {
			ScreenName = screenName;
		}
	}
}
