/*
 * Runs the screen where a certificate's weight sets are chosen: it loads weight equipment from the
 * IArmService and wraps each record in a nested WeightSetViewModel, and the user marks sets as
 * used and picks one as primary. InitializeViewModel builds and sorts the list, applies favorites
 * or the primary set, and only then attaches the filtered collection view. Restore instead
 * rebuilds the list from the certificate's stored selection. Save writes the used sets back to the
 * certificate and the favorite flags to the service, then keeps a copy for change detection. When
 * the filter hides every real set, a placeholder mock entry is shown in their place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;
using CommonServiceLocator;
using NorreRo.CLV.Models;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using Extensions = PRIRONOR.Certificates.Common.Utils.Extensions;
using System.Windows.Data;

namespace NorreRo.CLV.ViewModels
{
	public class EquipmentViewModel : CLVBaseViewModel
	{
		public EquipmentViewModel()
		{
		}

		/// <summary>
		/// Only this constructor creates the header, the footer and the AvailableWeights collection
		/// that the rest of the class reads.
		/// </summary>
		public EquipmentViewModel(ICLVCertificate certificate, String screenName) : base(certificate, screenName)
		{
			Header = new CLVCertificateHeaderViewModel(this, screenName);
			Footer = new FooterViewModel(this);
			AvailableWeights = new ObservableCollection<WeightSetViewModel>();
		}

		#region Filtering

		public EquipmentFilter WeightSetFilter { get; set; }

		private IWeightUnitConversion _conversion;
		/// <summary>
		/// Resolved on first read and cached in the field, so later reads return the same instance.
		/// </summary>
		public IWeightUnitConversion Conversion
		{
			get
			{
				return _conversion ?? (_conversion = Proxy.Current.Get<IWeightUnitConversion>());
			}
		}

		private DelegateCommand clearWeightSetFilterCommand;
		public DelegateCommand ClearWeightSetFilterCommand
		{
			get { return clearWeightSetFilterCommand ?? (clearWeightSetFilterCommand = new DelegateCommand(ClearWeightSetFilter)); }
		}

		private DelegateCommand reorderWeightSetsOrderCommand;
		public DelegateCommand ReorderWeightSetsOrderCommand
		{
			get { return reorderWeightSetsOrderCommand ?? (reorderWeightSetsOrderCommand = new DelegateCommand(ReorderWeightSetOrder)); }
		}

		private IWeightSelection _weightSelection;
		public IWeightSelection WeightSelection
		{
			get
			{
				return _weightSelection ?? (_weightSelection = Proxy.Current.Get<IWeightSelection>());
			}
		}

		private bool _allWeightsFilteredOut;
		public bool AllWeightsFilteredOut
		{
			get
			{
				return _allWeightsFilteredOut;
			}
			set
			{
				_allWeightsFilteredOut = value;
				this.RaisePropertyChanged(() => AllWeightsFilteredOut);
			}
		}

		/// <summary>
		/// Default collection view over AvailableWeights, set by InitializeFilters; the filter
		/// handlers use it to refresh and count the visible sets.
		/// </summary>
		[NonSerialized]
		private ICollectionView _weightSetView;

		#endregion Filtering

		public List<string> SelectedWeights { get; set; }

		public ObservableCollection<WeightSetViewModel> AvailableWeights { get; set; }

		/// <summary>
		/// True when at least one set is marked for use; SelectedWeightsUpdated raises change and
		/// validation for it after each selection change.
		/// </summary>
		public bool WeightSetSelectionValid
		{
			get { return AvailableWeights.Any(w => w.UseWeight); }
		}

		private DelegateCommand _useWeightCheckedCommand;

		public DelegateCommand UseWeightCheckedCommand
		{
			get { return _useWeightCheckedCommand ?? (_useWeightCheckedCommand = new DelegateCommand(UseWeightChecked)); }
		}

		private ISFS.WPF.Core.DelegateCommand<WeightSetViewModel> _primaryWeightCommand;

		public ISFS.WPF.Core.DelegateCommand<WeightSetViewModel> PrimaryWeightCommand
		{
			get { return _primaryWeightCommand ?? (_primaryWeightCommand = new ISFS.WPF.Core.DelegateCommand<WeightSetViewModel>(PrimaryWeightSelected)); }
		}

		public bool UseSaveForFuture { get; set; }

		/// <summary>
		/// A failed screen turns off service recommendations and the scale condition report, skips
		/// test selection and skips the as-found and as-left tests.
		/// </summary>
		public override void FailScreen()
		{
			CurrentCertificate.PerformServiceRecommendations = false;
			CurrentCertificate.PerformScaleConditionReport = false;
			CurrentCertificate.SkipTestSelection = true;
			SkipAsFoundAsLeftTests();
		}

		protected override void Save()
		{
			// The certificate stores the used models, while SelectedWeights keeps only their
			// equipment numbers for HaveChangesBeenMade.
			CurrentCertificate.SelectedWeights = AvailableWeights.Where(x => x.UseWeight).Select(x => x.Model).ToList();
			SelectedWeights = AvailableWeights.Where(x => x.UseWeight).Select(x => x.EquipmentNumber).ToList();
			var weighsetsFavorite = new Dictionary<long, bool>();
			// Every listed set gets an entry, and it is true only if the set is used and
			// UseSaveForFuture is on. Turning UseSaveForFuture off therefore stores false for all
			// sets. The Ids must be distinct, because Dictionary.Add throws on a repeated key.
			AvailableWeights.ForEach(x => weighsetsFavorite.Add(x.Id, x.UseWeight && UseSaveForFuture));
			ServiceLocator.Current.GetInstance<IArmService>().SaveFavoriteEquipment(weighsetsFavorite);

			// A non-vehicle device cannot stay on the Nonscaleonly option once weights are saved,
			// so it is moved to Onscale.
			if (!CurrentCertificate.Device.IsVehicleDevice && CurrentCertificate.CurrentOption == Options.Nonscaleonly)
			{
				CurrentCertificate.CurrentOption = Options.Onscale;
			}
			// The snapshot is kept as PreviousCopy so that HaveChangesBeenMade can compare against
			// the saved state.
			PreviousCopy = this.Clone();
		}

		public override void Restore(Options option)
		{
			base.Restore(option);
			AvailableWeights.Clear();
			// Only the certificate's stored selection is listed, each marked as used and keeping
			// its stored primary flag. The constructor used here does not call LoadDetails.
			foreach (var equipment in CurrentCertificate.SelectedWeights)
			{
				var jEquipment = new WeightSetViewModel(equipment, this)
				{
					UseWeight = true,
					IsPrimary = equipment.IsPrimary
				};
				AvailableWeights.Add(jEquipment);
			}
			this.ValidateProperty(() => AvailableWeights);
			this.RaisePropertyChanged(() => WeightSetSelectionValid);
			this.ValidateProperty(() => WeightSetSelectionValid);
		}

		private void InitializeFilters()
		{
			WeightSetFilter = new EquipmentFilter();
			WeightSetFilter.ShowEnabledOnly = Properties.Settings.Default.ShowEnabledDevicesOnly;
			// Deferring the refresh means the filter assignment and the event subscription cause
			// one refresh, when the using block ends.
			_weightSetView = CollectionViewSource.GetDefaultView(AvailableWeights);
			using (_weightSetView.DeferRefresh())
			{
				_weightSetView.Filter = FilterWeightSet;
				WeightSetFilter.PropertyChanged += WeightSetFilterChanged;
			}
		}

		/// <summary>
		/// A filter edit re-filters the view and then manages the mock entry. When nothing is
		/// visible, a mock is added, and because MatchFilter always accepts a mock, the view then
		/// shows just that entry. A later count of 1 while a mock exists can only be the mock
		/// itself, so everything is still filtered out. Once any real set is visible again, the
		/// mock is removed.
		/// </summary>
		private void WeightSetFilterChanged(object sender, PropertyChangedEventArgs e)
		{
			_weightSetView.Refresh();
			var collectionView = _weightSetView as CollectionView;
			if (collectionView == null)
				return;
			AllWeightsFilteredOut = collectionView.Count == 0;
			var mockWeightSet = AvailableWeights.FirstOrDefault(x => x.IsMockUp);
			if (collectionView.Count == 1 && mockWeightSet != null)
			{
				// Filtered weight set left with a mockup
				AllWeightsFilteredOut = true;
				return;
			}
			if (AllWeightsFilteredOut)
			{
				AvailableWeights.Add(WeightSetViewModel.WeightEquipmentMock());
				return;
			}
			if (mockWeightSet != null)
			{
				// Filter gave us at least 1 weight set
				AvailableWeights.Remove(mockWeightSet);
			}
		}

		/// <summary>
		/// Items that are not a WeightSetViewModel are hidden.
		/// </summary>
		private bool FilterWeightSet(object item)
		{
			var weightSet = item as WeightSetViewModel;
			if (weightSet == null)
				return false;
			return weightSet.MatchFilter(WeightSetFilter);
		}

		/// <summary>
		/// Renumbers only the used sets from 1 upward in their current Order; unused sets keep
		/// their numbers. For example, used orders 5, 2 and 9 become 2→1, 5→2 and 9→3.
		/// </summary>
		private void ReorderWeightSetOrder()
		{
			var order = 1;
			foreach (var weightSetViewModel in AvailableWeights.Where(x => x.UseWeight).OrderBy(x => x.Order))
			{
				weightSetViewModel.Order = order++;
			}
		}

		private void ClearWeightSetFilter()
		{
			WeightSetFilter.Clear();
		}

		/// <summary>
		/// Returns false whenever the copy is not an EquipmentViewModel, even if the base check
		/// found changes. Otherwise it compares equipment numbers by count and membership only, so
		/// ["A","B"] against ["B","A"] counts as unchanged.
		/// </summary>
		public override bool HaveChangesBeenMade<T>(T copy)
		{
			var changesMade = base.HaveChangesBeenMade(copy);
			var tCopy = copy as EquipmentViewModel;
			if (tCopy == null)
				return false;
			changesMade |= SelectedWeights.Count != tCopy.SelectedWeights.Count;
			changesMade |= SelectedWeights.Any(x => !tCopy.SelectedWeights.Contains(x));
			return changesMade;
		}

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();
			var arm = ServiceLocator.Current.GetInstance<IArmService>();
			var availableWeights = arm.GetAllEquipment().ToList();

			AvailableWeights.Clear();
			// Keeps equipment whose type Id is 1 and that is not custom, and then drops sets whose
			// type is the Band string.
			foreach (var jWeight in availableWeights.Where(x => x.EquipmentType.Id == 1 && !x.IsCustom))
			{
				var jNewWeightModel = new WeightSetViewModel(jWeight, this);
				if (jNewWeightModel.WeightSetType != WeightSetType.Band.GetStringValue())
					AvailableWeights.Add(jNewWeightModel);
			}

			// The primary set is applied automatically only when it is available and no set is a
			// favorite. Available favorites are then marked as used, and they also switch
			// UseSaveForFuture on.
			var primaryWeight = AvailableWeights.FirstOrDefault(x => x.IsPrimary && x.IsAvailable);
			if (primaryWeight != null)
			{
				if (AvailableWeights.Count(y => y.IsFavorite) == 0)
				{
					// The primary set is put in use first, so this call sees it as the only
					// selection. The next call then makes primaryWeight the only primary and
					// reorders the list.
					primaryWeight.UseWeight = true;
					UseWeightChecked();
					PrimaryWeightSelected(primaryWeight);
				}
			}
			foreach (var weightSet in AvailableWeights)
			{
				if (weightSet.IsFavorite && weightSet.IsAvailable)
				{
					weightSet.UseWeight = true;
					UseSaveForFuture = true;
				}
			}
			// Sorting and validation run before InitializeFilters, so the collection view is
			// created over the final, ordered list.
			ReorderWeights();
			SelectedWeightsUpdated();
			InitializeFilters();
		}

		public override void UpdateParentErrors()
		{
		}

		public override void UpdateParentMessages()
		{
		}

		public override IEnumerable<Message> GetChildMessages()
		{
			return Enumerable.Empty<Message>();
		}

		/// <summary>
		/// A sole used set is made primary automatically. With two or more used sets, the primary
		/// flags are left unchanged.
		/// </summary>
		private void UseWeightChecked()
		{
			var selectedWeights = AvailableWeights.Where(x => x.UseWeight).ToList();
			if (selectedWeights.Count == 1)
			{
				selectedWeights[0].IsPrimary = true;
			}
			SelectedWeightsUpdated();
		}
		
		/// <summary>
		/// Ranks the four known set types: OIML 1, ASTM 2, NIST 3, FR National Weight 4. Comparing
		/// "OIML" with "NIST" gives 1 − 3 = −2, so OIML sorts first. Every WeightSetType being
		/// sorted must be one of these keys, because any other value, including null, makes the
		/// dictionary lookup throw.
		/// </summary>
		private class WeightSetTypeComparer : IComparer<string>
		{
			private readonly Dictionary<string, int> _orders = new Dictionary<string, int>{
				{"OIML", 1},
				{"ASTM", 2},
				{"NIST", 3},
				{"FR National Weight", 4}
			};
			
			public int Compare(string x, string y)
			{
				return _orders[x] - _orders[y];
			}
		}

		/// <summary>
		/// Sorts by type rank, then Class, then the previous Order. It rewrites Order as 0 to n−1
		/// and refills the collection, so that bound views see the new sequence.
		/// </summary>
		private void ReorderWeights()
		{
			var sortedList = AvailableWeights.OrderBy(x => x.WeightSetType, new WeightSetTypeComparer()).ThenBy(x => x.Class).ThenBy(x => x.Order).ToList();
			AvailableWeights.Clear();
			for (var i = 0; i < sortedList.Count; i++)
			{
				sortedList[i].Order = i;
				AvailableWeights.Add(sortedList[i]);
			}
		}

		/// <summary>
		/// Makes the given set the only primary one. A null argument leaves the flags as they are,
		/// but the list is still re-sorted.
		/// </summary>
		private void PrimaryWeightSelected(WeightSetViewModel obj)
		{
			var selectedWeight = obj;
			if (selectedWeight != null)
			{
				foreach (var weightSetViewModel in AvailableWeights)
				{
					weightSetViewModel.IsPrimary = weightSetViewModel == selectedWeight;
				}
			}
			ReorderWeights();
		}

		private void SelectedWeightsUpdated()
		{
			this.ValidateProperty(() => AvailableWeights);
			this.RaisePropertyChanged(() => WeightSetSelectionValid);
			this.ValidateProperty(() => WeightSetSelectionValid);
		}

		public void ValidateSelectedWeights()
		{
			this.ValidateProperty(() => AvailableWeights);
			this.RaisePropertyChanged(() => AvailableWeights);
		}

		public override bool ShouldDisplay()
		{
			return base.ShouldDisplay() && !CurrentCertificate.IsCertificateFailed;
		}

		#region internal classes

		public class WeightSetViewModel : PRIRONOR.Certificates.Common.Utils.NotifyPropertyBase
		{
			/// <summary>
			/// Number of days before CalibrationDue at which a set starts to count as failing.
			/// </summary>
			private const int CalibrationDueWarningDateRange = 30;
			private string _calibrationLab;
			private DateTime? _calibrationDue;
			private string _certificateNumber;
			private string _class;
			private DateTime? _dateOfIssue;
			private string _description1;
			private string _description2;
			private string _equipmentNumber;
			private bool _isAvailable;
			private bool _isPrimary;
			private int _order;
			private bool _useWeight;
			private string _weightSetType;
			private string _weightSystem;

			public WeightSetViewModel(Equipment weightSet, EquipmentViewModel parentVm)
			{
				ParentViewModel = parentVm;
				var jWeightSet = new WeightEquipment(weightSet);
				jWeightSet.LoadDetails();
				InitializeModel(jWeightSet);
			}

			public WeightSetViewModel(WeightEquipment weightSet, EquipmentViewModel parentVm)
			{
				ParentViewModel = parentVm;
				InitializeModel(weightSet);
			}

			private WeightSetViewModel(bool isMockUp)
			{
				IsMockUp = isMockUp;
			}

			public EquipmentViewModel ParentViewModel { get; set; }

			public WeightEquipment Model { get; set; }

			[XmlIgnore]
			public bool IsMockUp { get; private set; }

			public List<Detail> Details { get; set; }
			/// <summary>
			/// Clearing UseWeight also clears IsPrimary, so an unused set is never primary. When
			/// the value changes on a set whose calibration result is not Pass, the parent's
			/// selection is revalidated.
			/// </summary>
			public bool UseWeight
			{
				get { return _useWeight; }
				set
				{
					if (_useWeight != value && CalibrationDueResult != IndicationResult.Pass)
					{
						ParentViewModel.ValidateSelectedWeights();
					}
					_useWeight = value;
					if (!_useWeight)
						IsPrimary = false;
					this.RaisePropertyChanged(() => UseWeight);
				}
			}
			public bool IsAvailable
			{
				get { return _isAvailable; }
				set
				{
					_isAvailable = value;
					this.RaisePropertyChanged(() => IsAvailable);
				}
			}
			public bool IsPrimary
			{
				get { return _isPrimary; }
				set
				{
					_isPrimary = value;
					this.RaisePropertyChanged(() => IsPrimary);
				}
			}
			public int Order
			{
				get { return _order; }
				set
				{
					_order = value;
					this.RaisePropertyChanged(() => Order);
				}
			}
			public string EquipmentNumber
			{
				get { return _equipmentNumber; }
				set
				{
					_equipmentNumber = value;
					this.RaisePropertyChanged(() => EquipmentNumber);
				}
			}
			public string CertificateNumber
			{
				get { return _certificateNumber; }
				set
				{
					_certificateNumber = value;
					this.RaisePropertyChanged(() => CertificateNumber);
				}
			}
			public string WeightSetType
			{
				get { return _weightSetType; }
				set
				{
					_weightSetType = value;
					this.RaisePropertyChanged(() => WeightSetType);
				}
			}

			public string WeightSystem
			{
				get { return _weightSystem; }
				set
				{
					_weightSystem = value;
					this.RaisePropertyChanged(() => WeightSystem);
				}
			}

			public string Class
			{
				get { return _class; }
				set
				{
					_class = value;
					this.RaisePropertyChanged(() => Class);
				}
			}

			public DateTime? DateOfIssue
			{
				get { return _dateOfIssue; }
				set
				{
					_dateOfIssue = value;
					this.RaisePropertyChanged(() => DateOfIssue);
				}
			}

			public DateTime? CalibrationDue
			{
				get { return _calibrationDue; }
				set
				{
					_calibrationDue = value;
					this.RaisePropertyChanged(() => CalibrationDue);
				}
			}

			/// <summary>
			/// Fails when the due date is earlier than the issue date, and as a side effect marks
			/// the set unavailable. It also fails when today is within 30 days of the due date or
			/// past it: a set due in 20 days fails, while one due in 45 days passes. A missing due
			/// date passes.
			/// </summary>
			public IndicationResult CalibrationDueResult
			{
				get
				{
					if (CalibrationDue != null && DateOfIssue != null
						&& CalibrationDue < DateOfIssue)
					{
						IsAvailable = false;
						return IndicationResult.Fail;
					}
					if (CalibrationDue != null &&
						CalibrationDue.Value.AddDays(-CalibrationDueWarningDateRange) <= DateTime.Now)
					{
						return IndicationResult.Fail;
					}
					// Within calibration lab period
					return IndicationResult.Pass;
				}
			}

			/// <summary>
			/// Reads from the parent's Translations, so it needs ParentViewModel to be set.
			/// </summary>
			public string CalibrationDueResultTooltip
			{
				get { return ParentViewModel.Translations["OutOfDateWeightSetSelected"]; }
			}

			public string CalibrationLab
			{
				get { return _calibrationLab; }
				set
				{
					_calibrationLab = value;
					this.RaisePropertyChanged(() => CalibrationLab);
				}
			}

			public string Description1
			{
				get { return _description1; }
				set
				{
					_description1 = value;
					this.RaisePropertyChanged(() => Description1);
				}
			}

			public string Description2
			{
				get { return _description2; }
				set
				{
					_description2 = value;
					this.RaisePropertyChanged(() => Description2);
				}
			}

			[XmlIgnore]
			public bool IsFavorite { get; set; }

			[XmlIgnore]
			public long Id { get; set; }

			/// <summary>
			/// The mock has no model and no parent, and its null CalibrationDue evaluates to Pass,
			/// so setting UseWeight on it never reaches the parent.
			/// </summary>
			public static WeightSetViewModel WeightEquipmentMock()
			{
				return new WeightSetViewModel(true);
			}

			/// <summary>
			/// A mock always matches, and ShowEnabledOnly hides unavailable sets. Each blank text
			/// filter is ignored; otherwise the value must start with the filter text, ignoring
			/// case, and a null value fails. Dates are compared as yyyy-MM-dd text, so typing just
			/// the year matches every set with that year. The "search for empty" flags replace the
			/// date text filters and require the date to be missing.
			/// </summary>
			public bool MatchFilter(EquipmentFilter filter)
			{
				var filterMatch = false;
				if (IsMockUp) return true;
				if (filter.ShowEnabledOnly && !IsAvailable) return false;

				filterMatch = (String.IsNullOrWhiteSpace(filter.CalibrationLab) || (CalibrationLab != null && CalibrationLab.StartsWith(filter.CalibrationLab, StringComparison.InvariantCultureIgnoreCase)));
				filterMatch &= (String.IsNullOrWhiteSpace(filter.CertificateNumber) || (CertificateNumber != null && CertificateNumber.StartsWith(filter.CertificateNumber, StringComparison.InvariantCultureIgnoreCase)));
				filterMatch &= (String.IsNullOrWhiteSpace(filter.Class) || (Class != null && Class.StartsWith(filter.Class, StringComparison.InvariantCultureIgnoreCase)));
				filterMatch &= (String.IsNullOrWhiteSpace(filter.Description1) || (Description1 != null && Description1.StartsWith(filter.Description1, StringComparison.InvariantCultureIgnoreCase)));
				filterMatch &= (String.IsNullOrWhiteSpace(filter.Description2) || (Description2 != null && Description2.StartsWith(filter.Description2, StringComparison.InvariantCultureIgnoreCase)));
				filterMatch &= (String.IsNullOrWhiteSpace(filter.EquipmentNumber) || (EquipmentNumber != null && EquipmentNumber.StartsWith(filter.EquipmentNumber, StringComparison.InvariantCultureIgnoreCase)));

				if (filter.SearchForEmptyCalibrationDate)
				{
					filterMatch &= !CalibrationDue.HasValue;
				}
				else
				{
					filterMatch &= (String.IsNullOrWhiteSpace(filter.CalibrationDue) || (CalibrationDue.HasValue && CalibrationDue.Value.ToString("yyyy-MM-dd").StartsWith(filter.CalibrationDue, StringComparison.InvariantCultureIgnoreCase)));
				}

				if (filter.SearchForEmptyDateOfIssue)
				{
					filterMatch &= !DateOfIssue.HasValue;
				}
				else
				{
					filterMatch &= ((String.IsNullOrWhiteSpace(filter.DateOfIssue)) || (DateOfIssue.HasValue && DateOfIssue.Value.ToString("yyyy-MM-dd").StartsWith(filter.DateOfIssue, StringComparison.InvariantCultureIgnoreCase)));
				}

				return filterMatch;
			}

			/// <summary>
			/// Both public constructors set ParentViewModel before calling this method, because
			/// setting UseWeight here can call the parent's ValidateSelectedWeights.
			/// </summary>
			private void InitializeModel(WeightEquipment weightSet)
			{
				Model = weightSet;
				IsAvailable = true;
				EquipmentNumber = Model.EquipmentNumber;
				CertificateNumber = Model.CertificateNumber;
				WeightSetType = Model.WeightSetType;
				WeightSystem = Model.WeightSystem;
				Class = Model.Class;
				DateOfIssue = Model.DateOfIssue;
				CalibrationDue = Model.CalibrationDue;
				CalibrationLab = Model.CalibrationLab;
				Description1 = Model.Description1;
				Description2 = Model.Description2;
				UseWeight = Model.UseEquipment;
				IsPrimary = Model.IsPrimary;
				IsFavorite = Model.IsFavorite;
				Id = Model.Id;
				// Converts the model's details to double values and keeps Conventional nullable. A
				// null Details list on the model stays null.
				Details = Model.Details?.Select(x => new Detail { Order = x.Order, Nominal = (double)x.Nominal, Conventional = (double?)x.Conventional, Tolerance = (double)x.Tolerance, Uncertainty = (double)x.Uncertainty }).ToList();
			}

			public class Detail
			{
				public int Order { get; set; }

				public double Nominal { get; set; }

				public double? Conventional { get; set; }

				public double Uncertainty { get; set; }

				public double Tolerance { get; set; }
			}
		}
		#endregion
	}
}
