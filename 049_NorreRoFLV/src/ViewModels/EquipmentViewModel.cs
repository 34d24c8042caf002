/*
 * Backs the equipment screen of a certificate, where the user picks the weight sets used for the
 * inspection. InitializeViewModel loads all equipment from the arm service and keeps type 1 items,
 * except MassReferenceV2 sets, as weight sets. It then preselects either the primary set or the
 * favourites, sorts the list and attaches a filtered default collection view to it. Each selection
 * change ends in SelectedWeightsUpdated, which revalidates the selection and capacity properties.
 * Save copies the checked sets to the certificate, reports favourites to the arm service and
 * stores a clone. HaveChangesBeenMade later compares against that clone.
 */
using ISFS.WPF.Core;
using CommonServiceLocator;
using NorreRo.Core;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.FLV.Specification;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;


namespace NorreRo.FLV.ViewModels
{
    public class EquipmentViewModel : FLVBaseViewModel
    {
        /// <summary>
        /// Set by WeightSetFilterChanged. It is also true when the only visible item is taken to be
        /// the mock placeholder.
        /// </summary>
        bool _allWeightsFilteredOut;
        IArmService _armService;
        IWeightUnitConversion _conversion;
        /// <summary>
        /// Goes up and down through OutOfDateWeightSetSelected and OutOfDateWeightSetDeselected.
        /// The warning is removed only when the count returns to zero, so those calls must come in
        /// pairs.
        /// </summary>
        int _numberOfOutOfDateWeightSetsSelected;
        DelegateCommand<WeightSetViewModel> _primaryWeightCommand;
        DelegateCommand _useWeightCheckedCommand;
        IWeightSelection _weightSelection;
        /// <summary>
        /// Default view over AvailableWeights, created in InitializeFilters. The filter's change
        /// handler is attached only after this field is set.
        /// </summary>
        [NonSerialized]
        ICollectionView _weightSetView;

        DelegateCommand clearWeightSetFilterCommand;
        DelegateCommand reorderWeightSetsOrderCommand;

        public const string SeuilWeightSetClass = "Seuil";
        public const string E2WeightSetClass = "E2";
        public const string F1WeightSetClass = "F1";
        /// <summary>
        /// Holds every listed set, checked or not. It can also hold the mock placeholder that is
        /// added when the filter hides everything.
        /// </summary>
        public ObservableCollection<WeightSetViewModel> AvailableWeights { get; } = new ObservableCollection<WeightSetViewModel>();

        public EquipmentViewModel()
        {
        }

        public EquipmentViewModel(IFLVCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        public override FLVScreen ScreenType
            => FLVScreen.Equipment;
        public EquipmentFilter WeightSetFilter { get; set; }
        /// <summary>
        /// Resolved on first access and cached after that.
        /// </summary>
        public IArmService ArmService
            => _armService ?? (_armService = ServiceLocator.Current.GetInstance<IArmService>());
        public IWeightUnitConversion Conversion
            => _conversion ?? (_conversion = Proxy.Current.Get<IWeightUnitConversion>());

        public DelegateCommand ClearWeightSetFilterCommand
            => clearWeightSetFilterCommand ?? (clearWeightSetFilterCommand = new DelegateCommand(
                   ClearWeightSetFilter));

        public DelegateCommand ReorderWeightSetsOrderCommand
            => reorderWeightSetsOrderCommand ?? (reorderWeightSetsOrderCommand = new DelegateCommand(
                   ReorderWeightSetOrder));

        public IWeightSelection WeightSelection
            => _weightSelection ?? (_weightSelection = Proxy.Current.Get<IWeightSelection>());

        public bool AllWeightsFilteredOut
        {
            get { return _allWeightsFilteredOut; }

            set
            {
                _allWeightsFilteredOut = value;
                RaisePropertyChanged(() => AllWeightsFilteredOut);
            }
        }

        public List<string> SelectedWeights { get; set; }

        /// <summary>
        /// True when at least one set is checked.
        /// </summary>
        public bool WeightSetSelectionValid
            => AvailableWeights.Any(w => w.UseWeight);

        public DelegateCommand UseWeightCheckedCommand
            => _useWeightCheckedCommand ?? (_useWeightCheckedCommand = new DelegateCommand(UseWeightChecked));

        public DelegateCommand<WeightSetViewModel> PrimaryWeightCommand
            =>
                _primaryWeightCommand ??
                (_primaryWeightCommand = new DelegateCommand<WeightSetViewModel>(PrimaryWeightSelected));

        /// <summary>
        /// Capacity validation applies only to these three inspection types.
        /// </summary>
        public bool ShouldValidateWeightCapacity
            =>
                CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.CalibrationNoDeliveryReceipt ||
                CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.CalibrationWithDeliveryReceipt ||
                CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.DR;

        public bool EnoughWeightSelected
        {
            get
            {
                // Takes the capacity GetMaxCapacity returns for 0 and converts it from the
                // device's unit to grams, to compare with the nominal sum below.
                var chosenCapacity = UnitConversionInstance.WeightConverter.Convert(CurrentCertificate.Device.GetMaxCapacity(0),
                    CurrentCertificate.Device.UnitOfMeasure,
                    WeightUnit.g);
                // Sums the nominal values of every piece in each used set, in grams as the registry
                // holds them, e.g. sets of 500 and 600 kg cover a 1000 kg scale.
                var sum = AvailableWeights.Where(x => x.UseWeight).Sum(x => x.Details.Sum(y => y.Nominal));
                // With nothing checked the sum is 0, so this is false for any positive capacity.
                return sum.GreaterThanOrAlmostEqual(chosenCapacity);
            }
        }

        public bool CapacityAbove1Ton
        {
            get
            {
                var chosenCapacity = UnitConversionInstance.WeightConverter.Convert(CurrentCertificate.Device.GetMaxCapacity(0),
                    CurrentCertificate.Device.UnitOfMeasure,
                    WeightUnit.Ton);
                // The comparison is strict, so a capacity of exactly 1 ton gives false.
                return 1 < chosenCapacity;
            }
        }

        public bool UseSaveForFuture { get; set; }

        protected override void Save()
        {
            CurrentCertificate.SelectedWeights = AvailableWeights.Where(x => x.UseWeight).Select(x => x.Model).ToList();
            SelectedWeights = AvailableWeights.Where(x => x.UseWeight).Select(x => x.EquipmentNumber).ToList();
            // Every set with an Id is sent, and sets without one are skipped. A set is true only
            // if it is checked and UseSaveForFuture is on, so with that flag off every entry is
            // false. Duplicate Ids would make ToDictionary throw.
            Dictionary<long, bool> dictionaryWeights = AvailableWeights.Where(x => x.Id.HasValue).ToDictionary(x => x.Id.Value,
                         y => y.UseWeight && this.UseSaveForFuture);

            if (dictionaryWeights.Count > 0)
            {
                ArmService.SaveFavoriteEquipment(dictionaryWeights);
            }

            // This snapshot is the copy that HaveChangesBeenMade compares against.
            PreviousCopy = this.Clone();
        }

        public override void Restore(Options option)
        {
            base.Restore(option);
            RestoreCertData();
        }

        /// <summary>
        /// Replaces the whole list with only the sets stored on the certificate, all checked.
        /// Registry sets that were not stored drop out of the list. It revalidates like
        /// SelectedWeightsUpdated but does not refresh messages.
        /// </summary>
        private void RestoreCertData()
        {
            AvailableWeights.Clear();
            foreach (var x in CurrentCertificate.SelectedWeights)
            {
                var toAdd = new WeightSetViewModel(x, this)
                {
                    UseWeight = true,
                    IsPrimary = x.IsPrimary,
                };
                AvailableWeights.Add(toAdd);
            }
            this.ValidateProperty(() => AvailableWeights);
            RaisePropertyChanged(() => WeightSetSelectionValid);
            this.ValidateProperty(() => WeightSetSelectionValid);
            RaisePropertyChanged(() => EnoughWeightSelected);
            this.ValidateProperty(() => EnoughWeightSelected);
        }

        void InitializeFilters()
        {
            // The enabled-only flag starts from the saved application setting.
            WeightSetFilter = new EquipmentFilter
            {
                ShowEnabledOnly = Properties.Settings.Default.ShowEnabledDevicesOnly
            };
            
            _weightSetView = CollectionViewSource.GetDefaultView(AvailableWeights);
            // DeferRefresh holds back refreshes until the using block ends, so the view is
            // refreshed once with the filter already set.
            using (_weightSetView.DeferRefresh())
            {
                _weightSetView.Filter = FilterWeightSet;
                WeightSetFilter.PropertyChanged += WeightSetFilterChanged;
            }
        }

        void WeightSetFilterChanged(object sender, PropertyChangedEventArgs e)
        {
            // Example: the filter hides all five sets, so the count is 0, the flag turns on and a
            // mock is added. A later change shows two sets plus the mock, so the count is 3, the
            // flag turns off and the mock is removed.
            _weightSetView.Refresh();
            // Without a CollectionView there is no Count, so the flag and the placeholder are left
            // as they were.
            if (!(_weightSetView is CollectionView collectionView))
            {
                return;
            }
            AllWeightsFilteredOut = collectionView.Count == 0;
            var mock = AvailableWeights.FirstOrDefault(x => x.IsMockUp);
            // While a mock exists, a single visible item is treated as that placeholder. It stays
            // in place and the flag remains set.
            if (collectionView.Count == 1 && mock != null)
            {
                AllWeightsFilteredOut = true;
                return;
            }

            if (AllWeightsFilteredOut)
            {
                AvailableWeights.Add(WeightSetViewModel.WeightEquipmentMock());
            }
            else if (mock != null)
            {
                AvailableWeights.Remove(mock);
            }
        }

        bool FilterWeightSet(object item)
        {
            // Items that are not weight sets are always hidden by the view.
            var weightEquipment = item as WeightSetViewModel;
            if (weightEquipment == null)
            {
                return false;
            }
            return weightEquipment.MatchFilter(WeightSetFilter);
        }

        /// <summary>
        /// Renumbers only the checked sets, starting at 1 in their current Order. For example,
        /// Orders 4, 9 and 2 become 2, 3 and 1. Unchecked sets keep their values, and positions in
        /// the collection do not change.
        /// </summary>
        void ReorderWeightSetOrder()
        {
            int order = 1;
            var orderedAvailableWeights = AvailableWeights.Where(x => x.UseWeight).OrderBy(x => x.Order);
            foreach (var item in orderedAvailableWeights)
            {
                item.Order = order++;
            }
        }

        void ClearWeightSetFilter()
        {
            WeightSetFilter.Clear();
        }

        public override bool HaveChangesBeenMade<T>(T copy)
        {
            // The base result is kept and can only be extended by the checks below.
            var changes = base.HaveChangesBeenMade(copy);
            var tCopy = copy as EquipmentViewModel;
            if (tCopy == null)
            {
                return false;
            }
            changes |= (SelectedWeights.Count != tCopy.SelectedWeights.Count);
            // Compares equipment numbers as sets. The same numbers in a different order count as
            // no change.
            changes |= SelectedWeights.Any(x => !tCopy.SelectedWeights.Contains(x));
            return changes;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            List<Equipment> allequips = ArmService.GetAllEquipment().ToList();
            // Type id 1 selects weights. MassReferenceV2 sets are then excluded from the list.
            var weights = allequips.Where(x => x.EquipmentType.Id == 1);
            foreach (var weight in weights)
            {
                var weightSetVm = new WeightSetViewModel(weight, this);

                if (weightSetVm.WeightSetType !=
                    WeightSetType.MassReferenceV2.GetStringValue())
                {
                    AvailableWeights.Add(weightSetVm);
                }
            }

            // The first available primary set is used only when no set is a favourite. Otherwise
            // the favourites loop below does the preselection.
            var primaryWeightSet = AvailableWeights.FirstOrDefault(x => x.IsPrimary && x.IsAvailable);
            if (primaryWeightSet != null)
            {
                if (AvailableWeights.Count(y => y.IsFavorite) == 0)
                {
                    // The primary set is checked first, so this call sees it as the only
                    // selection; PrimaryWeightSelected then marks the set primary and reorders.
                    primaryWeightSet.UseWeight = true;
                    UseWeightChecked();
                    PrimaryWeightSelected(primaryWeightSet);
                }
            }

            foreach (WeightSetViewModel item in AvailableWeights)
            {
                // Checking a favourite also turns on UseSaveForFuture, so the next Save keeps the
                // favourites marked.
                if (item.IsFavorite && item.IsAvailable)
                {
                    item.UseWeight = true;
                    this.UseSaveForFuture = true;
                }
            }

            // Sorting happens before the view is created. For an imported certificate,
            // RestoreCertData then replaces the list with the stored selection, and the existing
            // view keeps filtering the same collection.
            ReorderWeights();
            SelectedWeightsUpdated();
            InitializeFilters();
            if (CurrentCertificate.ImportedFromOtherCert && CurrentCertificate.SelectedWeights != null)
            {
                RestoreCertData();
            }
        }

        public override void UpdateParentErrors()
        {
            //Nothing for now.
        }

        public override void UpdateParentMessages()
        {
            //Nothing for now.
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// When exactly one set is checked it becomes primary. With more than one, the primary
        /// flags stay as they are.
        /// </summary>
        void UseWeightChecked()
        {
            var checkedWeights = AvailableWeights.Where(x => x.UseWeight).ToList();
            if (checkedWeights.Count == 1)
            {
                checkedWeights[0].IsPrimary = true;
            }
            SelectedWeightsUpdated();
        }

        /// <summary>
        /// Sorts by type rank, then by class text, then by previous Order, and writes new Orders
        /// from 0. Each WeightSetType must be one of the comparer's keys, or the lookup throws.
        /// </summary>
        void ReorderWeights()
        {
            var orderedList = AvailableWeights
                .OrderBy(x => x.WeightSetType, new WeightSetTypeComparer())
                .ThenBy(x => x.Class)
                .ThenBy(x => x.Order)
                .ToList();

            // Clearing and re-adding keeps the same collection instance, so the collection view
            // attached to it stays valid.
            AvailableWeights.Clear();
            for (int i = 0; i < orderedList.Count; i++)
            {
                orderedList[i].Order = i;
                AvailableWeights.Add(orderedList[i]);
            }
        }

        /// <summary>
        /// A null argument leaves the primary flags alone but still reorders the list.
        /// </summary>
        void PrimaryWeightSelected(WeightSetViewModel obj)
        {
            var primary = obj;
            if (primary != null)
            {
                foreach (var weight in AvailableWeights)
                {
                    // Compares by reference, so exactly one instance ends up primary when the
                    // argument is in the list.
                    weight.IsPrimary = ReferenceEquals(weight, primary);
                }
            }
            ReorderWeights();
        }

        void SelectedWeightsUpdated()
        {
            this.ValidateProperty(() => AvailableWeights);
            RaisePropertyChanged(() => WeightSetSelectionValid);
            this.ValidateProperty(() => WeightSetSelectionValid);
            RaisePropertyChanged(() => EnoughWeightSelected);
            this.ValidateProperty(() => EnoughWeightSelected);

            // Runs after validation so the refreshed messages reflect the new results.
            this.RefreshMessages();
        }

        public void OutOfDateWeightSetSelected()
        {
            _numberOfOutOfDateWeightSetsSelected++;
            this.AddWarning("OutOfDateWeightSetSelected");
        }

        public void OutOfDateWeightSetDeselected()
        {
            _numberOfOutOfDateWeightSetsSelected--;
            if (_numberOfOutOfDateWeightSetsSelected == 0)
            {
                this.RemoveMessage("OutOfDateWeightSetSelected");
            }
        }

        /// <summary>
        /// The header is disposed only on explicit disposal, not from a finalizer path.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (!isDisposing)
            {
                return;
            }
            (Header as IDisposable)?.Dispose();
        }

        private class WeightSetTypeComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                // Subtracts the two ranks. For example, OIML against NIST gives 1 - 3 = -2, so
                // OIML sorts first.
                return _orders[x] - _orders[y];
            }
            private readonly Dictionary<string, int> _orders = new Dictionary<string, int>()
            {
                { "OIML", 1 },
                { "ASTM", 2 },
                { "NIST", 3 },
                { "FR National Weight", 4 }
            };
        }
    }
}
