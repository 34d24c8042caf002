using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using CommonServiceLocator;
using ISFS.WPF.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels.TemperatureCalibrationKit;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using ModelEquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// The equipment section of the settings screen: the technician's equipment as the registry
    /// holds it, one entry view model per item, kept in one ordered list.
    /// </summary>
    public class EquipmentViewModel : BaseValidatingViewModel
    {
        /// <summary>The types that have no view model of their own and are edited as other equipment.</summary>
        private static readonly ModelEquipmentType[] OtherEquipmentTypes =
        {
            ModelEquipmentType.Hygrometer, ModelEquipmentType.Barometer, ModelEquipmentType.FlowMeter,
            ModelEquipmentType.Tachometer, ModelEquipmentType.ElectrodeTester,
            ModelEquipmentType.DigitalTemperatureMeasuringSystem, ModelEquipmentType.ThermoHygrometer,
            ModelEquipmentType.ThermoBaroHygrometer, ModelEquipmentType.AmbientThermometer, ModelEquipmentType.Riser,
            ModelEquipmentType.Stacker, ModelEquipmentType.LiftingKit, ModelEquipmentType.Other
        };

        private WeightSetDetailViewModel _selectedWeight;
        private DelegateCommand _addWeightSetCommand;

        public EquipmentViewModel(SettingsViewModel parentViewModel)
        {
            ParentViewModel = parentViewModel;
            Items = new ObservableCollection<BaseEquipmentViewModel>();
            AllowedEquipmentTypes = new ObservableCollection<TranslatableEquipmentTypeViewModel>();
        }

        public SettingsViewModel ParentViewModel { get; }

        public TranslationDictionary Translations => ParentViewModel.Translations;

        /// <summary>All entries in the order they are saved.</summary>
        public ObservableCollection<BaseEquipmentViewModel> Items { get; }

        public ObservableCollection<TranslatableEquipmentTypeViewModel> AllowedEquipmentTypes { get; }

        public WeightSetDetailViewModel SelectedWeight
        {
            get => _selectedWeight;
            set
            {
                _selectedWeight = value;
                RaisePropertyChanged(() => SelectedWeight);
            }
        }

        /// <summary>The number the next custom weight set is named with.</summary>
        public int CustomEquipmentCount => Weights.Count(x => x.IsCustom) + 1;

        public DelegateCommand AddWeightSetCommand => _addWeightSetCommand ?? (_addWeightSetCommand = new DelegateCommand(AddWeightSet));

        public IEnumerable<WeightSetViewModel> Weights => Items.OfType<WeightSetViewModel>();
        public IEnumerable<TemperatureCalibrationKitViewModel> Thermometers => Items.OfType<TemperatureCalibrationKitViewModel>();
        public IEnumerable<OtherEquipmentViewModel> OtherEquipment => Items.OfType<OtherEquipmentViewModel>();
        public IEnumerable<BalanceEquipmentViewModel> BalanceEquipment => Items.OfType<BalanceEquipmentViewModel>();
        public IEnumerable<ReferenceBuretteViewModel> BuretteEquipment => Items.OfType<ReferenceBuretteViewModel>();
        public IEnumerable<TemperatureReferenceResistorViewModel> ReferenceResistorEquipment => Items.OfType<TemperatureReferenceResistorViewModel>();
        public IEnumerable<TrimmingResistorViewModel> TrimmingResistorEquipment => Items.OfType<TrimmingResistorViewModel>();
        public IEnumerable<CalibrationResistorViewModel> CalibrationResistorEquipment => Items.OfType<CalibrationResistorViewModel>();
        public IEnumerable<DigitalVoltmeterViewModel> DigitalVoltmeterEquipment => Items.OfType<DigitalVoltmeterViewModel>();
        public IEnumerable<MicrometerViewModel> MicrometerEquipment => Items.OfType<MicrometerViewModel>();
        public IEnumerable<TxConductivityCalibrationViewModel> ConductivityEquipment => Items.OfType<TxConductivityCalibrationViewModel>();
        public IEnumerable<TestUnitViewModel> TestUnitEquipment => Items.OfType<TestUnitViewModel>();
        public IEnumerable<KfResistorUnitViewModel> KfResistorEquipment => Items.OfType<KfResistorUnitViewModel>();
        public IEnumerable<MvSensorResistorViewModel> MvSensorResistorEquipment => Items.OfType<MvSensorResistorViewModel>();
        public IEnumerable<DimensioningTestBoxViewModel> DimensioningBoxEquipment => Items.OfType<DimensioningTestBoxViewModel>();
        public IEnumerable<AirFlowMeterVM> AirFlowMeterEquipment => Items.OfType<AirFlowMeterVM>();
        public IEnumerable<TemperatureSensorVM> TemperatureSensorEquipment => Items.OfType<TemperatureSensorVM>();
        public IEnumerable<ResistorBoxViewModel> ResistorBoxEquipment => Items.OfType<ResistorBoxViewModel>();
        public IEnumerable<DigitalMultimeterViewModel> DigitalMultimeterEquipment => Items.OfType<DigitalMultimeterViewModel>();
        public IEnumerable<GeneratorInterfaceTesterViewModel> GeneratorInterfaceTesterEquipment => Items.OfType<GeneratorInterfaceTesterViewModel>();

        public List<BaseValidatingViewModel> Children =>
            Items.SelectMany(x => new BaseValidatingViewModel[] { x }.Concat(x.Children)).ToList();

        public override bool IsValid => base.IsValid && Items.All(x => x.IsValid);

        public void Initialize()
        {
            foreach (var type in OtherEquipmentTypes)
            {
                AllowedEquipmentTypes.Add(new TranslatableEquipmentTypeViewModel(ServiceType(type), Translations[type.ToString()]));
            }

            var service = ServiceLocator.Current.GetInstance<IArmService>();
            foreach (var equipment in service.GetAllEquipment().OrderBy(x => x.SortOrder ?? 0))
            {
                Add(Create(equipment));
            }
            Validate();
        }

        public void AttachToParent()
        {
            foreach (var item in Items)
            {
                item.AttachToParent();
            }
            AddIsValidListener(ParentViewModel);
        }

        public new void Save()
        {
            base.Save();
            var service = ServiceLocator.Current.GetInstance<IArmService>();
            var equipment = Items.Select(x => x.GetSaveableEntity()).ToArray();
            // Each record takes its place in the list as the sort order the next load orders by.
            for (var i = 0; i < equipment.Length; i++)
            {
                equipment[i].SortOrder = (short)(i + 1);
            }
            service.SaveEquipment(equipment);
        }

        /// <summary>
        /// Adds the equipment of a file that the export wrote; each item comes in as a new entry.
        /// </summary>
        public void ImportEquipment(string fileName)
        {
            ImportExport imported;
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<ImportExport>())
            using (var reader = File.OpenText(fileName))
            {
                imported = serializer.Deserialize(reader);
            }

            foreach (var equipment in imported.Equipment.Select(x => x.Equipment))
            {
                equipment.Id = 0;
                var item = Create(equipment);
                Add(item);
                item.AttachToParent();
            }
            ParentViewModel.CertificateCase?.AddNonExistingCertificationCase(
                Items.OfType<BaseTitratorEquipmentViewModel>().Select(x => x.SelectedCertificationCase));
            Validate();
        }

        /// <summary>
        /// Adds the weight set of the type, system and class picked in the popup, filled with the default nominals or
        /// a custom set whose nominals are typed in; a cancelled popup adds nothing.
        /// </summary>
        public void AddWeightSet()
        {
            var popup = new AddWeightSetPopupViewModel();
            ParentViewModel.ShowPopup(popup);
            if (popup.IsCancelled || !popup.IsAddWeightEnabled)
            {
                return;
            }
            var item = WeightSetViewModel.AddNewWeightSetViewModel(this, popup.InputCustomNominalValues, popup.WeightSetType,
                popup.WeightSystem, popup.Class, false, ServiceType(ModelEquipmentType.WeightSet));
            Add(item);
            item.AttachToParent();
            Validate();
        }

        public IList<BaseEquipmentViewModel> GetEquipmentToExport() => Items.ToList();

        public IEnumerable<BaseEquipmentViewModel> GetTitratorEquipments() => Items.OfType<BaseTitratorEquipmentViewModel>();

        /// <summary>Equipment of the renamed certification case follows it to the new number.</summary>
        public void MapCertificationCaseNumberChange(string oldCertificationCaseNumber, string newCertificationCaseNumber)
        {
            foreach (var item in Items.OfType<BaseTitratorEquipmentViewModel>()
                                      .Where(x => x.SelectedCertificationCase == oldCertificationCaseNumber).ToList())
            {
                item.SelectedCertificationCase = newCertificationCaseNumber;
            }
        }

        /// <summary>The position of the entry among the entries of its own type.</summary>
        public int GetOrder(BaseEquipmentViewModel item) => SameType(item).IndexOf(item);

        public bool CanMoveUp(BaseEquipmentViewModel item) => GetOrder(item) > 0;

        public bool CanMoveDown(BaseEquipmentViewModel item)
        {
            var order = GetOrder(item);
            return order >= 0 && order < SameType(item).Count - 1;
        }

        public void MoveUp(BaseEquipmentViewModel item)
        {
            if (CanMoveUp(item))
            {
                Swap(item, SameType(item)[GetOrder(item) - 1]);
            }
        }

        public void MoveDown(BaseEquipmentViewModel item)
        {
            if (CanMoveDown(item))
            {
                Swap(item, SameType(item)[GetOrder(item) + 1]);
            }
        }

        public void Remove(BaseEquipmentViewModel item)
        {
            Items.Remove(item);
            RefreshMoveCommands(item);
            if (item is BaseTitratorEquipmentViewModel titrator)
            {
                titrator.CertificationCaseNumberChanged -= EquipmentCertificationCaseNumberChanged;
                ParentViewModel.CertificateCase?.UpdateCertificationCaseEquipmentList(titrator.SelectedCertificationCase);
            }
            Validate();
            UpdateParentErrors();
            UpdateParentMessages();
        }

        /// <summary>A removed thermometer reading can change the kits' validity (unique numbers).</summary>
        public void RaiseOnThermometerDetailRemoved()
        {
            Validate();
            RaisePropertyChanged(() => Thermometers);
        }

        public override void UpdateParentErrors()
        {
            ParentViewModel.UpdateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            ParentViewModel.UpdateParentMessages();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Children.SelectMany(x => x.Messages);
        }

        private void Add(BaseEquipmentViewModel item)
        {
            Items.Add(item);
            if (item is BaseTitratorEquipmentViewModel titrator)
            {
                titrator.CertificationCaseNumberChanged += EquipmentCertificationCaseNumberChanged;
            }
        }

        private void EquipmentCertificationCaseNumberChanged(string oldCertificationCaseNumber, string newCertificationCaseNumber)
        {
            var cases = ParentViewModel.CertificateCase;
            if (cases == null)
            {
                return;
            }
            cases.AddNonExistingCertificationCase(new[] { newCertificationCaseNumber });
            cases.UpdateCertificationCaseEquipmentList(oldCertificationCaseNumber);
            cases.UpdateCertificationCaseEquipmentList(newCertificationCaseNumber);
        }

        private List<BaseEquipmentViewModel> SameType(BaseEquipmentViewModel item) =>
            Items.Where(x => x.GetType() == item.GetType()).ToList();

        private void Swap(BaseEquipmentViewModel first, BaseEquipmentViewModel second)
        {
            int firstIndex = Items.IndexOf(first), secondIndex = Items.IndexOf(second);
            Items[firstIndex] = second;
            Items[secondIndex] = first;
            RefreshMoveCommands(first);
        }

        /// <summary>An entry's place among its type decides whether it moves up or down, so each one's commands are asked again.</summary>
        private void RefreshMoveCommands(BaseEquipmentViewModel item)
        {
            foreach (var sameType in SameType(item))
            {
                sameType.MoveUpCommand.RaiseCanExecuteChanged();
                sameType.MoveDownCommand.RaiseCanExecuteChanged();
            }
        }

        private static EquipmentType ServiceType(ModelEquipmentType type) =>
            new EquipmentType { Id = (long)type, Name = type.GetStringValue() };

        private BaseEquipmentViewModel Create(Equipment equipment)
        {
            switch ((ModelEquipmentType)(int)equipment.EquipmentType.Id)
            {
                case ModelEquipmentType.WeightSet: return WeightSetViewModel.InitializeWeightSetViewModel(this, equipment);
                case ModelEquipmentType.TemperatureCalibrationKit: return new TemperatureCalibrationKitViewModel(this, equipment);
                case ModelEquipmentType.Balance: return new BalanceEquipmentViewModel(this, equipment);
                case ModelEquipmentType.ReferenceBurette: return new ReferenceBuretteViewModel(this, equipment);
                case ModelEquipmentType.TemperatureReferenceResistor: return new TemperatureReferenceResistorViewModel(this, equipment);
                case ModelEquipmentType.TrimmingResistor: return new TrimmingResistorViewModel(this, equipment);
                case ModelEquipmentType.CalibrationResistor: return new CalibrationResistorViewModel(this, equipment);
                case ModelEquipmentType.DigitalVoltmeter: return new DigitalVoltmeterViewModel(this, equipment);
                case ModelEquipmentType.Micrometer: return new MicrometerViewModel(this, equipment);
                case ModelEquipmentType.TxConductivityCalibrationKit: return new TxConductivityCalibrationViewModel(this, equipment);
                case ModelEquipmentType.TestUnit: return new TestUnitViewModel(this, equipment);
                case ModelEquipmentType.KfResistorUnit: return new KfResistorUnitViewModel(this, equipment);
                case ModelEquipmentType.MvSensorResistor: return new MvSensorResistorViewModel(this, equipment);
                case ModelEquipmentType.DimensioningTestBox: return new DimensioningTestBoxViewModel(this, equipment);
                case ModelEquipmentType.AirFlowMeter: return new AirFlowMeterVM(this, equipment);
                case ModelEquipmentType.TemperatureSensor: return new TemperatureSensorVM(this, equipment);
                case ModelEquipmentType.ResistorBox: return new ResistorBoxViewModel(this, equipment);
                case ModelEquipmentType.DigitalMultimeter: return new DigitalMultimeterViewModel(this, equipment);
                case ModelEquipmentType.GeneratorInterfaceTester: return new GeneratorInterfaceTesterViewModel(this, equipment);
                default: return new OtherEquipmentViewModel(this, equipment);
            }
        }
    }
}
