/*
 * Presents one weight set as an editable equipment entry. It holds the set's weights as child
 * detail view models and keeps weights of equal nominal next to each other, with a running sort
 * order inside each group. It also folds the children's validity and warnings into its own result.
 * A set is built either from stored equipment, which loads its details and the class's nominal
 * list, or as a new empty set through AddNewWeightSetViewModel. The add, remove and reset paths
 * all change the shared Details collection and then call RecalculateOrdersInGroups, so sort orders
 * stay in step with positions. GetSaveableEntity copies the current state back into an equipment
 * entity for saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using ISFS.WPF.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;

namespace NorreRo.Core.ViewModels {
    /// <summary>
    /// Both constructors are private, so callers go through the static factory methods below.
    /// </summary>
    public class WeightSetViewModel : BaseEquipmentViewModel {
        /// <summary>
        /// The maximum lengths are applied when a stored set is loaded: its certificate and
        /// equipment numbers are clipped with Left before use.
        /// </summary>
        public const int MinCertNumberLength = 1;
        public const int MaxCertNumberLength = 70;
        public const int MinEqNumberLength = 1;
        public const int MaxEqNumberLength = 50;

        /// <summary>
        /// Nominal values are held in this unit. ResetDetails converts the grams from the nominal
        /// lookup into it, so with Gram the value is unchanged and only the rounding applies.
        /// </summary>
        public const WeightUnit StoredUnitOfMeasure = WeightUnit.Gram;

        /// <summary>
        /// Holds the entity the set was loaded from. It stays null for a set made by
        /// AddNewWeightSetViewModel, and GetSaveableEntity then builds a fresh WeightEquipment.
        /// </summary>
        private readonly WeightEquipment _equipment;
        private Severity? _cmvValidationSeverity;
        private bool _isCustom;
        private IWeightDetailsProcess _weightDetailsProcess;
        private IWeightSetDefaultsProcess _weightSetDefaultsProcess;
        private string _weightSetType;
        private string _weightSystem;

        public ObservableCollection<NominalDisplayViewModel> AvailableNominals { get; set; }

        public override List<BaseValidatingViewModel> Children => Details.ToList<BaseValidatingViewModel>();

        public Severity? CMVValidationSeverity {
            get => _cmvValidationSeverity;
            set {
                _cmvValidationSeverity = value;
                RaisePropertyChanged("CMVValidationSeverity");
            }
        }

        public bool IsOIMLWeightBasket => WeightSetType == PRIRONOR.Certificates.Common.Models.WeightSetType.OIML_WEIGHT_BASKET.GetStringValue();

        private ObservableCollection<WeightSetDetailViewModel> m_details;

        public ObservableCollection<WeightSetDetailViewModel> Details {
            get => m_details;
            private set {
                m_details = value;
                RaisePropertyChanged("Details");
            }
        }

        public DelegateCommand FillEmptyCMVWithNominalComand { get; private set; }

        public DelegateCommand AddWeightCommand { get; private set; }

        public bool IsCustom {
            get => _isCustom;
            set {
                _isCustom = value;
                RaisePropertyChanged("IsCustom");
            }
        }

        /// <summary>
        /// True only while editing is allowed and at least one weight still lacks a conventional
        /// value, which is the case FillEmptyCMVWithNominal fills.
        /// </summary>
        public bool IsFillEmptyCMVWithNominalEnabled {
            get {
                if (EditingAllowed && Details != null)
                    return Details.Any(x => !x.Conventional.HasValue);

                return false;
            }
        }

        public override bool IsValid {
            get { return base.IsValid && Details.All(x => x.IsValid); }
        }

        /// <summary>
        /// The worst outcome wins: a base failure or any invalid weight gives Failure2; otherwise a
        /// base warning or any weight with warnings gives Warn; otherwise Pass.
        /// </summary>
        public override IndicationResult ValidationResult {
            get {
                bool errorsExist = Details.Any(x => x.IsValid == false);
                if (base.ValidationResult == IndicationResult.Failure2 || errorsExist)
                    return IndicationResult.Failure2;
                bool warningsExist = (Details.Any(x => x.HasWarnings));
                if (base.ValidationResult == IndicationResult.Warn || warningsExist)
                    return IndicationResult.Warn;
                return IndicationResult.Pass;
            }
        }

        public string WeightSetType {
            get => _weightSetType;
            set {
                _weightSetType = value;
                RaisePropertyChanged("WeightSetType");
            }
        }

        public string WeightSystem {
            get => _weightSystem;
            set {
                _weightSystem = value;
                RaisePropertyChanged("WeightSystem");
            }
        }

        public short? SortOrder { get; set; }

        public Visibility EditingAllowedInfoVisibility {
            get => EditingAllowed ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Both process services are fetched from Proxy.Current on first use and cached in their
        /// fields.
        /// </summary>
        private IWeightDetailsProcess WeightDetailsProcess
            => _weightDetailsProcess ?? (_weightDetailsProcess = Proxy.Current.Get<IWeightDetailsProcess>());

        private IWeightSetDefaultsProcess WeightSetDefaultsProcess
            => _weightSetDefaultsProcess ?? (_weightSetDefaultsProcess = Proxy.Current.Get<IWeightSetDefaultsProcess>());

        public static WeightSetViewModel AddNewWeightSetViewModel(
            EquipmentViewModel viewModel,
            bool isCustom,
            string weightSetType,
            string weightSystem,
            string weightClass,
            bool editingLocked,
            PRIRONOR.Certificates.Common.ArmService.EquipmentType serviceEquipmentType)
        {
            // The CMV severity is derived from the weight class, the same way a loaded set gets
            // it.
            var severity = WeightEquipment.CMVValidationSeverity(weightClass);
            string equipmentName = null;
            // Custom sets get a generated number from the technician number and the parent's
            // custom count; for example, technician T7 with count 3 gives T7-Custom3. Other new
            // sets start with no number.
            if (isCustom) {
                equipmentName = $"{viewModel.ParentViewModel.Footer.TechnicianNumber}-Custom{viewModel.CustomEquipmentCount}";
            }
            return new WeightSetViewModel(viewModel, isCustom, weightSetType, weightSystem, weightClass, severity, equipmentName, serviceEquipmentType, editingLocked);
        }

        public static WeightSetViewModel InitializeWeightSetViewModel(
            EquipmentViewModel viewModel,
            Equipment weightSet)
        {
            return new WeightSetViewModel(viewModel, weightSet);
        }

        private WeightSetViewModel(
            EquipmentViewModel viewModel,
            Equipment equipment)
            : base(viewModel, equipment)
        {
            CertificateNumber = CertificateNumber.Left(MaxCertNumberLength);
            EquipmentNumber = EquipmentNumber.Left(MaxEqNumberLength);
            AvailableNominals = new ObservableCollection<NominalDisplayViewModel>();
            EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType.WeightSet.GetStringValue();
            _equipment = new WeightEquipment(equipment);
            // Details are loaded only if the wrapped entity arrived without them, so the loop
            // below has a list to read.
            if (_equipment.Details == null)
                _equipment.LoadDetails();
            WeightSetType = _equipment.WeightSetType;
            WeightSystem = _equipment.WeightSystem;
            Class = _equipment.Class;
            IsCustom = equipment.IsCustom;
            CMVValidationSeverity = WeightEquipment.CMVValidationSeverity(Class);
            SortOrder = equipment.SortOrder;
            // ResetDetails runs while Details is not yet assigned here, so what it leaves behind
            // is the refilled AvailableNominals. Any weights it adds are replaced by the stored
            // ones on the next line.
            ResetDetails();
            Details = new ObservableCollection<WeightSetDetailViewModel>();
            foreach (var detail in _equipment.Details) {
                var detailViewModel = WeightSetDetailViewModel.InitializeDetailViewModel(this, detail);
                // The check stops Detail_PropertyChanged from being attached a second time to a
                // detail that already has the handler.
                if (!detailViewModel.IsPropertyChangedEventAssigned)
                    detailViewModel.PropertyChanged += Detail_PropertyChanged;
                Details.Add(detailViewModel);
                detailViewModel.AttachToParent();
            }
            // Stored weights are renumbered within their nominal groups, and the parent's current
            // selection is then assigned again.
            RecalculateOrdersInGroups();
            RestoreWeightSetSelection();
            InitializeCommands();
            Validate();
        }

        private WeightSetViewModel(
            EquipmentViewModel viewModel,
            bool isCustom,
            string weightSetType,
            string weightSystem,
            string weightClass,
            Severity? cmvMandatorySeverity,
            string equipmentNumber,
            PRIRONOR.Certificates.Common.ArmService.EquipmentType serviceEquipmentType,
            bool editingLocked
        ) : base(viewModel, serviceEquipmentType, !editingLocked) {
            EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType.WeightSet.GetStringValue();
            IsCustom = isCustom;
            AvailableNominals = new ObservableCollection<NominalDisplayViewModel>();
            Details = new ObservableCollection<WeightSetDetailViewModel>();
            WeightSetType = weightSetType;
            WeightSystem = weightSystem;
            Class = weightClass;
            CMVValidationSeverity = cmvMandatorySeverity;
            EquipmentNumber = equipmentNumber;
            // A new set starts without issue or due dates.
            DateOfIssue = null;
            CalibrationDue = null;
            InitializeCommands();
            Validate();
        }

        public WeightSetDetailViewModel AddWeight(NominalDisplayViewModel nominal, bool isWeightBasket = false)
        {
            var detailViewModel = WeightSetDetailViewModel.AddNewDetailViewModel(this, nominal, isWeightBasket);
            if (!detailViewModel.IsPropertyChangedEventAssigned)
                detailViewModel.PropertyChanged += Detail_PropertyChanged;
            // The new weight goes in at the top and is then moved behind the last existing weight
            // of the same nominal. With no such weight it stays first.
            Details.Insert(0, detailViewModel);
            detailViewModel.AttachToParent();
            Validate();
            UpdateWeightPositionInCollection(detailViewModel);
            RecalculateOrdersInGroups();
            // These summary properties are raised here because adding a weight changes the
            // collection, not a property of any detail.
            RaisePropertyChanged("ValidationResult");
            RaisePropertyChanged("ValidationResultTooltip");
            RaisePropertyChanged("IsFillEmptyCMVWithNominalEnabled");
            return detailViewModel;
        }

        /// <summary>Adds the weight of the nominal picked in the popup; a cancelled popup or no nominal adds nothing.</summary>
        public void AddWeightFromPopup()
        {
            var popup = new AddWeightPopupViewModel(this);
            ParentViewModel.ParentViewModel.ShowPopup(popup);
            if (!popup.IsCancelled && popup.SelectedNominal != null)
                AddWeight(popup.SelectedNominal, popup.IsWeightBasket);
        }

        public void FillEmptyCMVWithNominal()
        {
            // Only weights with no conventional value are touched, and existing values are kept;
            // for example, a nominal 50 with no conventional value gets 50.
            foreach (var detail in Details.Where(x => !x.Conventional.HasValue)) {
                detail.Conventional = detail.Nominal;
            }
        }

        public NominalDisplayViewModel GetNextNominal()
        {
            if (AvailableNominals.Count > 0) {
                // Collects the nominals that are used up. A value whose invariant text starts or
                // ends with "2" (such as 2, 20 or 0.2) counts as used only once it appears twice;
                // any other value counts after one use. For example, nominals 1, 2, 5 leave 2
                // free, while 1, 2, 2, 5 leave it used.
                var noms = Details.Select(x => x.Nominal).GroupBy(x => x, x => x).Where(x => (!x.Key.ToString(CultureInfo.InvariantCulture).StartsWith("2") &&
                    !x.Key.ToString(CultureInfo.InvariantCulture).EndsWith("2")) || x.Count() >= 2).Select(x => x.Key).ToList();
                // Takes the first available nominal that is not almost equal to a used one; for
                // example, available 1, 2, 5, 10 against used 1, 2, 5 gives 10.
                var next = AvailableNominals.FirstOrDefault(x => !noms.Any(n => n.AlmostEqual(x.NominalBaseValue)));
                // When every nominal is used, it falls back to the first available one rather than
                // returning nothing.
                return next ?? AvailableNominals.First();
            }

            // With no available nominals, for instance on a custom set that skipped ResetDetails,
            // no suggestion is made.
            return null;
        }

        public override Equipment GetSaveableEntity()
        {
            // A loaded set writes into its original entity, so that entity is updated in place. A
            // new set gets a fresh one.
            var weightSet = _equipment ?? new WeightEquipment();
            weightSet.CalibrationDue = CalibrationDue;
            weightSet.CertificateNumber = CertificateNumber;
            weightSet.Class = Class;
            weightSet.WeightSetType = WeightSetType;
            weightSet.WeightSystem = WeightSystem;
            weightSet.DateOfIssue = DateOfIssue;
            weightSet.EquipmentNumber = EquipmentNumber;
            weightSet.IsPrimary = IsPrimary;
            // The order comes from the set's position in the parent, not from a stored value.
            weightSet.Order = ParentViewModel.GetOrder(this);
            weightSet.CalibrationLab = CalibrationLab;
            weightSet.Description1 = Description1;
            weightSet.Description2 = Description2;
            weightSet.Details = GetDetails();
            weightSet.IsCustom = IsCustom;
            // EditingLocked is stored as the inverse of EditingAllowed.
            weightSet.EditingLocked = !EditingAllowed;
            weightSet.SortOrder = SortOrder;
            var e = weightSet.GetSaveableEquipment();
            // When the entity carries no equipment type, it takes the service type the view model
            // was built with.
            if (e.EquipmentType == null)
                e.EquipmentType = ServiceEquipmentType;
            return e;
        }

        public override bool MatchFilter(EquipmentFilter filter)
        {
            if (!base.MatchFilter(filter))
                return false;

            // A blank filter matches every set. Otherwise the weight system must start with the
            // filter text, ignoring case, so "oi" matches "OIML"; a null system fails.
            bool matchWeightSystem = string.IsNullOrWhiteSpace(filter.WeightSystem)
                                     || (WeightSystem != null && WeightSystem.StartsWith(filter.WeightSystem, StringComparison.InvariantCultureIgnoreCase));

            // A null IsCustomSet filter accepts both custom and standard sets.
            bool matchIsCustomSet = (filter.IsCustomSet == null || filter.IsCustomSet == IsCustom);

            return matchWeightSystem && matchIsCustomSet;
        }

        public void UpdateWeightPositionInCollection(WeightSetDetailViewModel newWeight)
        {
            // The index is captured before any move, and the removal below uses it to drop the old
            // copy.
            int newWeightIndex = Details.IndexOf(newWeight);

            void SetNewWeightAsTheLastElementInNominalGroup(int nominalGroupStartIndex) {
                int i = nominalGroupStartIndex;
                // Walks forward to the last weight in the run of equal nominals that starts at the
                // first match.
                for (; i + 1 < Details.Count && Details[i + 1].Nominal.AlmostEqual(newWeight.Nominal); i++) {
                }
            
                Details.Insert(
                    i + 1,
                    newWeight);

                // The insert shifts every later item by one, so an old position after the insert
                // point is removed one further on. Example: Details [new 5, 1, 2, 5, 5, 10] has
                // its first match at 3 and run end at 4, so new is inserted at 5 and the old index
                // 0 is removed, giving [1, 2, 5, 5, new, 10].
                Details.RemoveAt(
                    newWeightIndex > i + 1 ? newWeightIndex + 1 : newWeightIndex);

                // The parent's selection follows a weight that was moved. A weight with no group
                // is not selected here.
                ParentViewModel.SelectedWeight = newWeight;
            }
   
            // The search skips the new weight itself and stops at the first other weight with an
            // almost equal nominal.
            for (int i = 0; i < Details.Count; i++) {
                if (newWeight != Details[i] && Details[i].Nominal.AlmostEqual(newWeight.Nominal)) {
                    SetNewWeightAsTheLastElementInNominalGroup(i);
                    return;
                }
            }
        }

        public void RecalculateOrdersInGroups()
        {
            // Sort orders count up within each run of adjacent almost-equal nominals and restart
            // at 1 elsewhere. Example: nominals 1, 2, 2, 2, 5 get orders 1, 1, 2, 3, 1.
            for (int i = 0; i < Details.Count; ++i) {
                if (i == 0) {
                    Details[i].SortOrder = 1;
                    continue;
                }

                var previousNominal = Details[i - 1].Nominal;
                // Only the previous neighbour is compared, so equal nominals that are not adjacent
                // would restart at 1.
                if (Details[i].Nominal.AlmostEqual(previousNominal)) {
                    Details[i].SortOrder = Details[i - 1].SortOrder + 1;
                } else {
                    Details[i].SortOrder = 1;
                }
            }
        }

        public void RestoreWeightSetSelection()
        {
            var weightSet = ParentViewModel.SelectedWeight;
            // Passing through null makes two assignments, so the parent handles the selection
            // again even though the selected weight ends unchanged.
            ParentViewModel.SelectedWeight = null;
            ParentViewModel.SelectedWeight = weightSet;
        }

        public void RemoveWeight(WeightSetDetailViewModel weight)
        {
            // The removal is not done directly: it runs inside the callback handed to
            // RaiseVerifyChange with the translated delete verification text.
            ScreenEventManager.RaiseVerifyChange(ParentViewModel.Translations["WeightDeleteVerification"], () => {
                
                // The handler is detached first so the removed weight no longer drives this set's
                // notifications.
                if (weight.IsPropertyChangedEventAssigned)
                    weight.PropertyChanged -= Detail_PropertyChanged;
                Details.Remove(weight);
                RecalculateOrdersInGroups();
                Validate();
            }, null, false);
        }

        protected void InitializeCommands()
        {
            FillEmptyCMVWithNominalComand = new DelegateCommand(FillEmptyCMVWithNominal);
            AddWeightCommand = new DelegateCommand(AddWeightFromPopup);
        }

        protected override void ResetDetails()
        {
            // No details can be reset when the weight set is custom or editing is not allowed.
            if (IsCustom || !EditingAllowed)
                return;
            if (AvailableNominals != null) {
                AvailableNominals.Clear();
                // The lookup is by class and weight system. Item1 is the value in grams; Item2 and
                // Item3 are passed on unchanged to the display model.
                foreach (var nominalsInGram in WeightDetailsProcess.GetNominalsInGrams(Class, WeightSystem)) {
                    // Each nominal is kept both in its marking unit and in grams, the stored unit
                    // (the certificates' weight selections read a set's weights in grams), rounded
                    // to the maximum significant digits.
                    double converted =
                        UnitConversionInstance.WeightConverter.Convert(
                            nominalsInGram.Item1,
                            WeightUnit.Gram,
                            StoredUnitOfMeasure)
                            .RoundToMaxSignificantDigits();
                    var n = new NominalDisplayViewModel(nominalsInGram.Item2,
                        converted,
                        nominalsInGram.Item3);
                    AvailableNominals.Add(n);
                }
            }
            if (Details != null) {
                // Details are rebuilt after AvailableNominals because each default looks up its
                // marking unit there. A default with no almost-equal available nominal gets a null
                // unit.
                Details.Clear();
                foreach (var nominal in WeightSetDefaultsProcess.GetDefaultNominals(Class)) {
                    // Each weight is filed with its marking unit, which the modules' weight set reader requires.
                    var detailViewModel = WeightSetDetailViewModel.InitializeDetailViewModel(this,
                        new WeightEquipment.Detail(nominal) { NominalUom = AvailableNominals?.FirstOrDefault(n => n.NominalBaseValue.GetValueOrDefault().AlmostEqual(nominal))?.NominalUom });
                    if (!detailViewModel.IsPropertyChangedEventAssigned)
                        detailViewModel.PropertyChanged += Detail_PropertyChanged;
                    Details.Add(detailViewModel);
                    detailViewModel.AttachToParent();
                }
                // The defaults are renumbered by group and the parent's selection is assigned
                // again, as after loading.
                RecalculateOrdersInGroups();
                RestoreWeightSetSelection();
            }
        }

        private void Detail_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any weight refreshes the set-level bindings, since validity,
            // warnings and the fill command's state all depend on the weights.
            RaisePropertyChanged("WeightSetType");
            RaisePropertyChanged(() => ValidationResult);
            RaisePropertyChanged(() => ValidationResultTooltip);
            RaisePropertyChanged(() => IsFillEmptyCMVWithNominalEnabled);
        }

        private List<WeightEquipment.Detail> GetDetails()
        {
            // Each weight supplies its own saveable detail, in the current display order.
            return Details.Select(detail => detail.GetSaveableDetail()).ToList();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // When Details is null this returns null instead of an empty sequence.
            return Details?.SelectMany(x => x.Messages);
        }
    }
}
