/*
 * Provides the footer commands for the settings screen: save-and-close, equipment import from an
 * XML file, and opening the export selection popup.
 */
using System.Windows;
using ISFS.WPF.Core;
using Microsoft.Win32;
using NorreRo.Core.Common;

namespace NorreRo.Core.ViewModels {
	public class EquipmentFooterViewModel : BaseFooterViewModel {
		private readonly SettingsViewModel _viewModel;
		private DelegateCommand _saveAndCloseCommand;
		private DelegateCommand _importCommand;
		private DelegateCommand _exportCommand;

		public EquipmentFooterViewModel(SettingsViewModel viewModel) : base(viewModel) {
			_viewModel = viewModel;
			ViewModel = viewModel;
			// The save command's enabled state is re-queried whenever the settings view model's
			// validity changes.
			ViewModel.IsValidChanged += IsValidChanged;
		}

		private void IsValidChanged() {
			SaveAndCloseCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Whether the command is enabled is decided by CanSaveAndClose on the settings view model.
		/// </summary>
		public DelegateCommand SaveAndCloseCommand => _saveAndCloseCommand ??
		                                              (_saveAndCloseCommand = new DelegateCommand(ViewModel.SaveAndClose, ViewModel.CanSaveAndClose));

		public DelegateCommand ImportCommand => _importCommand ?? (_importCommand = new DelegateCommand(ImportEquipment));
		public DelegateCommand ExportCommand => _exportCommand ?? (_exportCommand = new DelegateCommand(ExportEquipment));

		public void ImportEquipment() {
			var dialog = new OpenFileDialog();

			dialog.Filter = "xml|*.xml";

			// Cancelling the dialog imports nothing.
			if (dialog.ShowDialog().GetValueOrDefault()) {
				_viewModel.ImportEquipment(dialog.FileName);
			}
		}

		public void ExportEquipment() {
			// The popup is sized to 90% of the primary screen's width and 70% of its height.
			var popupVm = new EquipmentExportSelectionPopupViewModel(_viewModel.GetEquipmentToExport(), SystemParameters.PrimaryScreenWidth * .9, SystemParameters.PrimaryScreenHeight * .7);
			_viewModel.ShowPopup(popupVm);
		}
	}
}
