/*
 * View model for the screen where test boxes are chosen for a barcode certificate. It lists stock
 * equipment from the ARM service and pre-selects items that match the certificate's saved
 * equipment or are favorites. Custom boxes saved on the certificate become editable new rows. A
 * filter view model drives a collection view over the stock list, and a mock-up row stands in when
 * the filter hides everything. Save writes the selected stock items first and then the selected
 * new rows, and the validator checks the selection and calibration state whenever selection flags
 * change.
 */
using NorreRo.Barcode.Model;
using NorreRo.Barcode.ViewModel;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Utils;
using PRIRONOR.Certificates.Common.ArmService;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using FluentValidation;
using ISFS.WPF.Core;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace NorreRo.Barcode.ViewModel.EquipmentSelection
{
    public class TestEquipmentSelectionViewModel : BarcodeBaseViewModel
    {
        /// <summary>
        /// Backing field for AllWeightsFilteredOut.
        /// </summary>
        bool allWeightsFilteredOut;

        /// <summary>
        /// Only creates empty collections; header, footer and commands stay unset, so this form has
        /// no working commands.
        /// </summary>
        public TestEquipmentSelectionViewModel()
        {
            EquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel>();
            NewEquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel>();
        }

        /// <summary>
        /// The base constructor receives the certificate, but the equipment lists are built later,
        /// in InitializeViewModel.
        /// </summary>
        public TestEquipmentSelectionViewModel(BarcodeCertificate certificate, string screenName) : base(certificate, screenName)
        {
            InitializeConstructor(screenName);
        }

        public ISFS.WPF.Core.DelegateCommand AddTestBoxCommand { get; private set; }
        public DelegateCommand<EquipmentItemViewModel> DeleteTestBoxCommand { get; private set; }
        public ISFS.WPF.Core.DelegateCommand ClearFilterCommand { get; private set; }
        public ObservableCollection<EquipmentItemViewModel> EquipmentItemViewModels { get; set; }
        public ObservableCollection<EquipmentItemViewModel> NewEquipmentItemViewModels { get; set; }
        public ObservableCollection<EnumListItem<LengthUnit>> EquipmentUnitOfMeasureCollection { get; set; }

        [field: NonSerialized]
        public ICollectionView EquipmentsView { get; set; }

        public EquipmentFilterViewModel Filter { get; set; }

        public bool IsAnyEquipmentSelected
        {
            get
            {
                // Selection counts in either list; the null checks let this run before
                // InitializeViewModel has filled the collections.
                return (NewEquipmentItemViewModels != null && NewEquipmentItemViewModels.Any(x => x.IsSelected)) || (EquipmentItemViewModels != null && EquipmentItemViewModels.Any(x => x.IsSelected));
            }
        }

        public bool IsAnySelectedEquipmentOverDue
        {
            get
            {
                // Only stock items are checked, and any calibration result other than Pass counts
                // as overdue, not just a failure.
                return EquipmentItemViewModels != null && EquipmentItemViewModels.Any(x => x.IsSelected && x.CalibrationDueResult != IndicationResult.Pass);
            }
        }

        public override bool IsValid
        {
            get
            {
                // New rows are validated on their own, so one invalid new box makes the whole
                // screen invalid.
                return base.IsValid && NewEquipmentItemViewModels.All(x => x.IsValid);
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Appends each new row's messages so they are reported together with the screen's own
            // messages.
            return base.GetChildMessages()
                .Concat(NewEquipmentItemViewModels.SelectMany(x => x.Messages));
        }

        /// <summary>
        /// Raises the change before validating each flag, so the validator rules read current
        /// selection state.
        /// </summary>
        public void HandleIsSelectedChildFlagChanged()
        {
            RaisePropertyChanged("IsAnySelectedEquipmentOverDue");
            ValidateProperty(() => IsAnySelectedEquipmentOverDue);
            RaisePropertyChanged("IsAnyEquipmentSelected");
            ValidateProperty(() => IsAnyEquipmentSelected);
        }

        public void HandleNewEquipmentItemValuesChanged()
        {
            NewEquipmentItemViewModels?.ForEach(r => r.RaiseAllValuePropertyChanged());
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Custom boxes stored on the certificate are left out of this list; they come back
            // (on a resume) as selected new rows.
            EquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel>(InitializeEquipmentList(CurrentCertificate.Equipment.Where(e => !e.IsCustom)).ToList());
            EquipmentUnitOfMeasureCollection = new ObservableCollection<EnumListItem<LengthUnit>>(PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(LengthUnit)).Select(x => new EnumListItem<LengthUnit>((LengthUnit)x.Key, x.Value)));
            // Each custom box is paired with the unit entry whose value equals its unit; if none
            // matches, the row gets null.
            NewEquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel>(CurrentCertificate.Equipment.Where(e => e.IsCustom)
                .Select(e => EquipmentItemViewModel.CreateNewEquipmentItemViewModel(this, e, EquipmentUnitOfMeasureCollection.FirstOrDefault(u => u.Value == e.UnitOfMeasure))));
            Filter = new EquipmentFilterViewModel();

            EquipmentsView = CollectionViewSource.GetDefaultView(EquipmentItemViewModels);

            // Deferring refresh lets the filter and the change handler be attached, then applied
            // in a single refresh when the block ends.
            using (EquipmentsView.DeferRefresh())
            {
                EquipmentsView.Filter = FilterEquipment;
                Filter.PropertyChanged += EquipmentFilterChanged;
            }

            // Runs the selection rules once, so an empty initial selection is flagged at once.
            HandleIsSelectedChildFlagChanged();
        }

        public override void Restore(Options option)
        {
            base.Restore(option);

            InitializeConstructor(ScreenName);
            // The snapshot is taken after commands and header are rebuilt, so it reflects the
            // restored state.
            PreviousCopy = this.Clone();
        }

        protected override void Save()
        {
            base.Save();

            // Replaces the certificate's equipment; selected stock items come first and keep the
            // order given by GetEquipment.
            CurrentCertificate.Equipment = new List<BarcodeBoxEquipment>(
                EquipmentItemViewModels
                .Where(x => x.IsSelected)
                .Select(x => x.GetEquipment()));

            // Example: selected stock items with orders 2 and 5 give 5, so two new boxes get 6 and
            // 7; with no stock selected, DefaultIfEmpty yields 0 and new boxes start at 1.
            var maxOrder = CurrentCertificate.Equipment?.Select(x => x.Order).DefaultIfEmpty().Max() ?? 0;

            // Each selected new row is read through .Value on its height, length, width and unit,
            // so all four must be set by the time Save runs.
            CurrentCertificate.Equipment.AddRange(new List<BarcodeBoxEquipment>(NewEquipmentItemViewModels
                .Where(x => x.IsSelected)
                .Select(x => new BarcodeBoxEquipment(++maxOrder, x.NewHeight.Value, x.NewLength.Value, x.NewWidth.Value, x.NewUnitOfMeasure.Value))));
        }

        private void AddTestBox()
        {
            var viewModel = EquipmentItemViewModel.CreateNewEquipmentItemViewModel(this);
            this.NewEquipmentItemViewModels.Add(viewModel);
        }

        private void ClearFilter()
        {
            Filter.Clear();
        }

        private void DeleteTestBox(EquipmentItemViewModel viewModel)
        {
            // The row is removed only if the user confirms, and Validate reruns so the removed
            // row's messages and selection no longer count.
            ScreenEventManager.RaiseVerifyChange(Translations["NewTestBoxDeleteVerification"], () =>
            {
                this.NewEquipmentItemViewModels.Remove(viewModel);
                Validate();
            }, null, false);
        }

        /// <summary>
        /// Keeps AllWeightsFilteredOut and the mock-up row in step with what the filter leaves
        /// visible.
        /// </summary>
        private void EquipmentFilterChanged(object sender, PropertyChangedEventArgs e)
        {
            EquipmentsView.Refresh();

            var collection = EquipmentsView as CollectionView;

            // Without a CollectionView there is no count, so the flag and mock-up are left as they
            // are.
            if (collection == null) return;

            AllWeightsFilteredOut = collection.Count == 0;

            var mockUp = EquipmentItemViewModels.FirstOrDefault(x => x.IsMockUp);

            // The mock-up is the only visible row: it stays in place and the flag stays true.
            if (collection.Count == 1 && mockUp != null)
            {
                AllWeightsFilteredOut = true;
                return;
            }

            // Nothing visible: a mock-up row is added so the view is not blank.
            if (AllWeightsFilteredOut)
            {
                EquipmentItemViewModels.Add(EquipmentItemViewModel.CreateMockUp());
                return;
            }

            // Real items are visible again, so the mock-up is removed.
            if (mockUp != null)
                EquipmentItemViewModels.Remove(mockUp);
        }

        private bool FilterEquipment(object item)
        {
            // Items that are not EquipmentItemViewModel are always hidden.
            var occurrence = item as EquipmentItemViewModel;

            return occurrence != null && occurrence.MatchesFilter(Filter);
        }

        private IEnumerable<Tuple<BarcodeBoxEquipment, bool>> GetEquipment()
        {
            // The counter is captured by the lambda; ToList evaluates it once, so orders run 1, 2,
            // 3… in the service's order and do not keep counting on a second enumeration.
            int i = 1;
            // Keeps equipment whose type id is 20 and which is not deleted, converting the unit
            // from its string value and pairing each box with its favorite flag.
            return ServiceLocator.Current.GetInstance<IArmService>().GetAllEquipment().Where(x => x.EquipmentType.Id == 20L && !x.IsDeleted)
               .Select(x => new Tuple<BarcodeBoxEquipment, bool>(new BarcodeBoxEquipment
               (
                   new DimensioningBoxEquipment
                   (
                       x.Id,
                       x.EquipmentType,
                       x.EquipmentNumber,
                       x.CertificateNumber,
                       x.DateOfIssue,
                       x.CalibrationDueDate,
                       i++,
                       x.Certified,
                       (LengthUnit)PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumFromStringValue(typeof(LengthUnit), x.UnitOfMeasure),
                       x.Uncertainty,
                       (PRIRONOR.Certificates.Common.Models.Dimension)x.NominalDimension,
                       (PRIRONOR.Certificates.Common.Models.Dimension)x.ActualDimension
                   )
               ), x.IsFavorite
               )).ToList();
        }

        /// <summary>
        /// Shared by the certificate constructor and Restore so both end up with header, footer and
        /// commands.
        /// </summary>
        private void InitializeConstructor(string screenName)
        {
            Header = new BarcodeCertificateHeaderViewModel(this, screenName, true, Options.Edit);
            Footer = new BarcodeGenericCertificateFooterViewModel(this);
            ClearFilterCommand = new DelegateCommand(ClearFilter);
            AddTestBoxCommand = new DelegateCommand(AddTestBox);
            DeleteTestBoxCommand = new DelegateCommand<EquipmentItemViewModel>(DeleteTestBox);
        }

        /// <summary>
        /// Left outer join on equipment number ignoring case: a stock "ab-1" matches a saved "AB-1"
        /// and is selected; unmatched items are selected only if favorite. A number saved twice
        /// yields two rows.
        /// </summary>
        private IEnumerable<EquipmentItemViewModel> InitializeEquipmentList(IEnumerable<BarcodeBoxEquipment> selectedBoxEquipments)
        {
            return GetEquipment()
                .GroupJoin(selectedBoxEquipments, dbEquipment => dbEquipment.Item1.EquipmentNumber.ToUpperInvariant(), selectedEquipment => selectedEquipment.EquipmentNumber.ToUpperInvariant(), (dbEquipment, gj) => new { dbEquipment, gj })
                .SelectMany(c => c.gj.DefaultIfEmpty(), (dbEquipment, joined) => EquipmentItemViewModel.CreateEquipmentItemViewModel(this, dbEquipment.dbEquipment.Item1, joined != null || dbEquipment.dbEquipment.Item2));
        }

        /// <summary>
        /// Raises a change on every set, even when the value is unchanged.
        /// </summary>
        public bool AllWeightsFilteredOut
        {
            get { return allWeightsFilteredOut; }
            set
            {
                allWeightsFilteredOut = value;
                RaisePropertyChanged("AllWeightsFilteredOut");
            }
        }
    }

    /// <summary>
    /// FluentValidation rules for the screen, evaluated through ValidateProperty when selection
    /// flags change.
    /// </summary>
    public class TestEquipmentSelectionViewModelValidator : BaseValidator<TestEquipmentSelectionViewModel>
    {
         public TestEquipmentSelectionViewModelValidator()
        {
            // Overdue calibration is reported with a warning state, not as an error.
            RuleFor(x => x.IsAnySelectedEquipmentOverDue).Equal(false).WithState(x => MessageType.Warning).WithMessage("SomeEquipmentCalibrationDueValidation");
            // At least one stock or new box must be selected.
            RuleFor(x => x.IsAnyEquipmentSelected).Equal(true).WithMessage("AtLeastOneBoxMustBeSelectedValidation");
        }
    }
}
