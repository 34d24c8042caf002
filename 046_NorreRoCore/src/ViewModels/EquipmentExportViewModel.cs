/*
 * Holds one group of equipment for the export popup, exposes it through a filtered collection view
 * and tracks which items are checked. The view's filter and the select-all logic both use
 * EquipmentFilter, so they act only on items that match the current Filter. Changes to Filter
 * refresh the view and recompute SelectAll. The parent supplies translations and error and message
 * callbacks as delegates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using ISFS.WPF.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels {
	public class EquipmentExportViewModel : BaseValidatingViewModel {
		private readonly ICollectionView _equipmentView;
		private DelegateCommand _clearFilter;
		private DelegateCommand _equipmentExportSelectionChanged;
		private bool _selectAll;
		private readonly Func<TranslationDictionary> _translations;
		private readonly Action _updateParentErrors;
		private readonly Action _updateParentMessages;

		public EquipmentExportViewModel(IEnumerable<BaseEquipmentViewModel> equipmentToExport, Func<TranslationDictionary> translations, Action updateParentErrors, Action updateParentMessages) {
			_translations = translations;
			_updateParentMessages = updateParentMessages;
			_updateParentErrors = updateParentErrors;
			// A null sequence yields an empty group.
			Equipment = new ObservableCollection<BaseEquipmentViewModel>(equipmentToExport ?? new List<BaseEquipmentViewModel>());
			Filter = new EquipmentFilter();
			_equipmentView = CollectionViewSource.GetDefaultView(Equipment);
			_equipmentView.Filter = EquipmentFilter;
			Filter.PropertyChanged += EquipmentFilterChanged;
			HandleItemExportSelectionChanged();
		}

		/// <summary>
		/// Read through the delegate on each access, so it reflects the parent's current
		/// dictionary.
		/// </summary>
		public TranslationDictionary Translations => _translations();
		public ObservableCollection<BaseEquipmentViewModel> Equipment { get; set; }
		public EquipmentFilter Filter { get; set; }

		public bool SelectAll {
			get { return _selectAll; }
			// Setting the value checks or unchecks only the items that currently pass the filter;
			// hidden items keep their state.
			set {
				_selectAll = value;
				ToggleSelection(_selectAll);
				RaisePropertyChanged(() => SelectAll);
				RaisePropertyChanged(() => SelectedItemsToExport);
			}
		}

		public DelegateCommand EquipmentExportSelectionChanged => _equipmentExportSelectionChanged ?? (_equipmentExportSelectionChanged = new DelegateCommand(HandleItemExportSelectionChanged));

		public DelegateCommand ClearFilter => _clearFilter ?? (_clearFilter = new DelegateCommand(ClearFilterCriteria));

		/// <summary>
		/// Total of all selected items in equipment collection
		/// </summary>
		/// <value>A string value that contains the total number of items to export</value>
		public string SelectedItemsToExport => string.Format(Translations["EquipmentItemsToExport"], Equipment.Count(x => x.ExportEquipment));

		public override void UpdateParentErrors() {
			_updateParentErrors();
		}

		public override void UpdateParentMessages() {
			_updateParentMessages();
		}

		public override IEnumerable<Message> GetChildMessages() {
			return Enumerable.Empty<Message>();
		}

		private void EquipmentFilterChanged(object sender, PropertyChangedEventArgs e) {
			_equipmentView.Refresh();
			HandleItemExportSelectionChanged();
		}

		/// <summary>
		/// Recomputes SelectAll from the visible items. It is true only when at least one item is
		/// visible and every visible item is checked, so three visible items with two checked gives
		/// false, and an empty view also gives false. The backing field is written directly so that
		/// ToggleSelection does not run.
		/// </summary>
		public void HandleItemExportSelectionChanged() {
			var filteredItems = Equipment.Where(EquipmentFilter).ToList();

			_selectAll = filteredItems.Any() && filteredItems.Sum(i => i.ExportEquipment ? 1 : 0) == filteredItems.Count();
			RaisePropertyChanged(() => SelectAll);
			RaisePropertyChanged(() => SelectedItemsToExport);
		}

		public void ClearFilterCriteria() {
			Filter.Clear();
		}

		private void ToggleSelection(bool value) {
			foreach (var item in Equipment.Where(EquipmentFilter)) {
				item.ExportEquipment = value;
			}
		}

		/// <summary>
		/// Objects that are not equipment are rejected; equipment items defer to their own
		/// MatchFilter with the shared Filter.
		/// </summary>
		private bool EquipmentFilter(object item) {
			var vm = item as BaseEquipmentViewModel;

			return vm != null && vm.MatchFilter(Filter);
		}
	}
}
