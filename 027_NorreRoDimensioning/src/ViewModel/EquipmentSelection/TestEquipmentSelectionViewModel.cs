/*
 * Drives a screen for choosing test equipment for a dimensioning certificate. InitializeViewModel
 * loads equipment from the ARM service and marks as selected each item that is already on the
 * certificate or flagged as a favourite. It then wraps the list in a filtered collection view, and
 * each filter change refreshes that view and adds or removes a mock-up row when nothing matches.
 * Save writes the selected equipment and favourite flags back and stores the enabled-only setting.
 * If the user moves forward and the selection changed, Save also resets the certificate.
 */
namespace NorreRo.Dimensioning.ViewModel.EquipmentSelection
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Data;
	using CommonServiceLocator;
	using NorreRo.Core.Models;
	using NorreRo.Core.ViewModels;
	using NorreRo.Dimensioning.Properties;
	using PRIRONOR.Certificates.Common.ArmService;
	using PRIRONOR.Certificates.Common.Models;
	using PRIRONOR.Certificates.Common.Utils;
	using PRIRONOR.Certificates.DIM.Models;
	using ISFS.WPF.Core;
	using IArmService = PRIRONOR.Certificates.Common.ArmService.IArmService;

	public class TestEquipmentSelectionViewModel : DimensioningBaseViewModel
	{
		private bool allWeightsFilteredOut;
		/// <summary>
		/// Null means HaveChangesBeenMade has not run yet, and Save treats null as changed.
		/// </summary>
		private bool? configurationChanged;
		private bool saveForNextCertificate;

		public TestEquipmentSelectionViewModel()
		{
			this.EquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel>();
		}

		public TestEquipmentSelectionViewModel(DimensioningCertificate certificate, string screenName)
			: base(certificate, screenName)
		{
			this.InitializeConstructor(screenName);
		}

		public bool AllWeightsFilteredOut
		{
			get
			{
				return this.allWeightsFilteredOut;
			}

			set
			{
				this.allWeightsFilteredOut = value;
				this.RaisePropertyChanged("AllWeightsFilteredOut");
			}
		}

		public DelegateCommand ClearFilterCommand { get; private set; }

		public ObservableCollection<EquipmentItemViewModel> EquipmentItemViewModels { get; set; }

		[field: NonSerialized]
		public ICollectionView EquipmentsView { get; set; }

		public EquipmentFilterViewModel Filter { get; set; }

		public bool IsAnyEquipmentSelected
		{
			get
			{
				return this.EquipmentItemViewModels != null
				   && this.EquipmentItemViewModels.Any(x => x.IsSelected);
			}
		}

		public bool IsAnySelectedEquipmentOverDue
		{
			get
			{
				return this.EquipmentItemViewModels != null
					&& this.EquipmentItemViewModels.Any(x => x.IsSelected && x.CalibrationDueResult != IndicationResult.Pass);
			}
		}

		public bool SaveForNextCertificate
		{
			get
			{
				return this.saveForNextCertificate;
			}

			set
			{
				this.saveForNextCertificate = value;
				this.RaisePropertyChanged("SaveForNextCertificate");
			}
		}

		/// <summary>
		/// Both flags are computed from the items on every read, so they must be raised and
		/// revalidated again whenever any item's selection changes, since the validator rules read
		/// them.
		/// </summary>
		public void HandleIsSelectedChildFlagChanged()
		{
			this.RaisePropertyChanged("IsAnySelectedEquipmentOverDue");
			this.ValidateProperty(() => this.IsAnySelectedEquipmentOverDue);

			this.RaisePropertyChanged("IsAnyEquipmentSelected");
			this.ValidateProperty(() => this.IsAnyEquipmentSelected);
		}

		public override bool HaveChangesBeenMade<T>(T copy)
		{
			var changesMade = base.HaveChangesBeenMade(copy);
			var copyViewModel = copy as TestEquipmentSelectionViewModel;

			// A copy of another type marks the configuration as changed, which makes a forward
			// Save reset the certificate, yet the method still reports no changes.
			if (copyViewModel == null)
			{
				this.configurationChanged = true;

				return false;
			}

			var copyEquipmentIds = copyViewModel.EquipmentItemViewModels.Where(x => x.IsSelected).Select(x => x.BoxId).ToList();
			var currentEquipmentIds = this.EquipmentItemViewModels.Where(x => x.IsSelected).Select(x => x.BoxId).ToList();
			// Example: current {A,B} and copy {A,C} intersect in 1 item, which differs from 2, so
			// the selection counts as changed even though the counts are equal.
			var matchingEquipmentsCount = currentEquipmentIds.Intersect(copyEquipmentIds).Count();

			changesMade |= (matchingEquipmentsCount != currentEquipmentIds.Count()) || (matchingEquipmentsCount != copyEquipmentIds.Count);
			this.configurationChanged = changesMade;

			return changesMade;
		}

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			this.EquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel>(this.InitializeEquipmentList(this.CurrentCertificate.Equipment)
				.ToList());
			this.Filter = new EquipmentFilterViewModel();
			this.EquipmentsView = CollectionViewSource.GetDefaultView(this.EquipmentItemViewModels);

			// Deferring the refresh means assigning the filter causes only one refresh, when the
			// block is disposed.
			using (this.EquipmentsView.DeferRefresh())
			{
				this.EquipmentsView.Filter = this.FilterEquipment;
				this.Filter.PropertyChanged += this.EquipmentFilterChanged;
			}

			// Saving for the next certificate starts on whenever anything came in preselected,
			// from the certificate or from favourites.
			this.SaveForNextCertificate = this.EquipmentItemViewModels.Any(x => x.IsSelected);
			this.Filter.ShowEnabledOnly = Properties.Settings.Default.ShowEnabledDevicesOnly;
			this.HandleIsSelectedChildFlagChanged();
		}

		public override void Restore(Options option)
		{
			base.Restore(option);
			this.InitializeConstructor(this.ScreenName);
			this.PreviousCopy = this.Clone();
		}

		protected override void Save()
		{
			base.Save();
			this.CurrentCertificate.Equipment = new List<DimensioningBoxEquipment>(this.EquipmentItemViewModels
				.Where(x => x.IsSelected)
				.Select(x => x.GetEquipment()));
			this.CurrentCertificate.SaveSelectedEquipmentForNextCertificate = this.SaveForNextCertificate;

			// Mock-up placeholders are left out, and every remaining item's equipment Id must have
			// a value and be unique, because ToDictionary is keyed on it.
			this.StoreIsFavoriteFlag(this.EquipmentItemViewModels.Where(x => !x.IsMockUp));

			Properties.Settings.Default.ShowEnabledDevicesOnly = this.Filter.ShowEnabledOnly;
			Properties.Settings.Default.Save();

			// Example: a null flag or true, together with Next, clears the certificate's dependent
			// data; moving back never does.
			if (this.configurationChanged.GetValueOrDefault(true)
				&& this.NavigationDirection == NavigationDirection.Next)
			{
				this.CurrentCertificate.ResetAfterConfigurationChange();
			}

			this.PreviousCopy = this.Clone();
		}

		private void ClearFilter()
		{
			this.Filter.Clear();
		}

		private void EquipmentFilterChanged(object sender, PropertyChangedEventArgs e)
		{
			this.EquipmentsView.Refresh();

			var view = this.EquipmentsView as CollectionView;

			if (view == null)
			{
				return;
			}

			// The view count includes the mock-up row, so a count of 1 with a mock-up present
			// means no real equipment is visible and the mock-up stays.
			this.AllWeightsFilteredOut = view.Count == 0;
			var mockup = this.EquipmentItemViewModels.FirstOrDefault(x => x.IsMockUp);

			if (view.Count == 1 && mockup != null)
			{
				this.AllWeightsFilteredOut = true;
				return;
			}

			// When nothing is visible, a placeholder row is added so the list is not empty;
			// otherwise any leftover placeholder is removed.
			if (this.AllWeightsFilteredOut)
			{
				this.EquipmentItemViewModels.Add(EquipmentItemViewModel.CreateMockUp());
				return;
			}

			if (mockup != null)
			{
				this.EquipmentItemViewModels.Remove(mockup);
			}
		}

		private bool FilterEquipment(object item)
		{
			var model = item as EquipmentItemViewModel;
			return model != null && model.MatchesFilter(this.Filter);
		}

		private IEnumerable<Tuple<DimensioningBoxEquipment, bool>> GetEquipment()
		{
			var counter = 1;

			// ToList runs the query once, so the counter numbers the filtered items 1, 2, 3 in the
			// order the service returns them.
			return ServiceLocator.Current.GetInstance<IArmService>().GetAllEquipment()
				.Where(x => x.EquipmentType.Id == 20L)
				.Select(x => new
				{
					DbBoxEquipment = new DimensioningBoxEquipment(
						x.Id,
						x.EquipmentType,
						x.EquipmentNumber,
						x.CertificateNumber,
						x.DateOfIssue,
						x.CalibrationDueDate,
						counter++,
						x.Certified,
						(LengthUnit)typeof(LengthUnit).GetEnumFromStringValue(x.UnitOfMeasure),
						x.Uncertainty,
						(PRIRONOR.Certificates.Common.Models.Dimension)x.NominalDimension,
						(PRIRONOR.Certificates.Common.Models.Dimension)x.ActualDimension),
					x.IsFavorite
				})
				.Select(x => new Tuple<DimensioningBoxEquipment, bool>(x.DbBoxEquipment, x.IsFavorite))
				.ToList();
		}

		private void InitializeConstructor(string screenName)
		{
			// Shared by the constructor and Restore, so the header, footer and clear command are
			// rebuilt after a restore.
			this.Header = new DimensioningCertificateHeaderViewModel(this, screenName, true);
			this.Footer = new DimensioningGenericCertificateFooterViewModel(this);
			this.ClearFilterCommand = new DelegateCommand(this.ClearFilter);
		}

		private IEnumerable<EquipmentItemViewModel> InitializeEquipmentList(IEnumerable<DimensioningBoxEquipment> selectedBoxEquipments)
		{
			// This is a left join on equipment number, ignoring case, so "abc-1" on the
			// certificate matches "ABC-1" from the service. An item is selected if it has a match
			// or is a favourite. A number that appears twice on the certificate yields two rows.
			return this.GetEquipment().GroupJoin(
				selectedBoxEquipments, 
				dbEquipment => dbEquipment.Item1.EquipmentNumber.ToUpperInvariant(), 
				selectedEquipment => selectedEquipment.EquipmentNumber.ToUpperInvariant(),
				(dbEquipment, gj) => new { dbEquipment, gj })
				.SelectMany(d => d.gj.DefaultIfEmpty(), (d, joined) => EquipmentItemViewModel.CreateEquipmentItemViewModel(this, d.dbEquipment.Item1, joined != null || d.dbEquipment.Item2));
		}

		private void StoreIsFavoriteFlag(IEnumerable<EquipmentItemViewModel> equipment)
		{
			ServiceLocator.Current.GetInstance<IArmService>()
				.SaveFavoriteEquipment(equipment.ToDictionary(x => x.GetEquipment().Id.Value, y => y.IsSelected && this.SaveForNextCertificate));
		}
	}
}
