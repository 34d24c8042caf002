/*
 * Edits one temperature calibration kit. The shared equipment fields come from the base class, and
 * a list of nominal-value details is kept sorted by Nominal. A new kit starts with one detail for
 * each default nominal, while a kit loaded from a ThermometerEquipment gets one detail for each
 * stored detail. Each detail's PropertyChanged is hooked so that any change refreshes the kit's
 * validation result, and a Nominal change re-sorts the list. Validity combines the base result
 * with every detail. GetSaveableEntity writes the fields and details back into a
 * ThermometerEquipment, reusing the loaded one when there is one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ISFS.WPF.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using System.ComponentModel;
using System.Linq.Expressions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.ArmService;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels.TemperatureCalibrationKit
{
    public sealed class TemperatureCalibrationKitViewModel : BaseEquipmentViewModel
    {
        /// <summary>
        /// This is null for a kit built by the first constructor, so GetSaveableEntity then creates
        /// a new ThermometerEquipment.
        /// </summary>
        private readonly ThermometerEquipment _equipment;
        private DelegateCommand _addThermometerNominalCommand;

        /// <summary>
        /// The validator requires exactly this many details.
        /// </summary>
        public const int MaxDetailsCount = 3;

        /// <summary>
        /// ResetDetails adds one detail per value here, so a fresh kit holds three details and
        /// meets the count rule.
        /// </summary>
        public readonly static IList<double> ThermometerDefaults = new List<double> { 50, 100, 160 };

        /// <summary>
        /// Sortin order to display the thermometers
        /// </summary>
        public short? SortOrder { get; set; }

        /// <summary>
        /// Constructor used for adding a new instance
        /// </summary>
        /// <param name="viewModel"></param>
        public TemperatureCalibrationKitViewModel(EquipmentViewModel viewModel, EquipmentType serviceEquipmentType, bool editingAllowed)
            : base(viewModel, serviceEquipmentType, editingAllowed)
        {
            // Details must exist before ResetDetails runs, because ResetDetails fills the list
            // only when it is not null.
            Details = new ObservableCollection<TemperatureCalibrationKitDetail> ();

            ResetDetails();
            EquipmentType = serviceEquipmentType.Name;

            Validate();
        }

        public TemperatureCalibrationKitViewModel(EquipmentViewModel viewModel, PRIRONOR.Certificates.Common.ArmService.Equipment thermometer)
            : this(viewModel, new ThermometerEquipment(thermometer))
        {
        }

        public TemperatureCalibrationKitViewModel(EquipmentViewModel viewModel, ThermometerEquipment thermometer)
            : base(viewModel, thermometer.DataEntity)
        {
            this._equipment = thermometer;
            SortOrder = thermometer.SortOrder;

            // Details are loaded lazily, and only when the equipment has none loaded yet.
            if (thermometer.Details == null)
                thermometer.LoadDetails();

            this.Details = new ObservableCollection<TemperatureCalibrationKitDetail>();
            foreach (ThermometerEquipment.Detail detail in thermometer.Details)
            {
                TemperatureCalibrationKitDetail detailVM = TemperatureCalibrationKitDetail.InitializeThermometerDetail(this, detail);
                // The handler is added only when the detail reports none assigned, so a single
                // change does not reach ThermometerDetail_PropertyChanged twice.
                if (!detailVM.IsPropertyChangedEventAssigned)
                    detailVM.PropertyChanged += ThermometerDetail_PropertyChanged;

                Details.Add(detailVM);

                detailVM.Validate();
                detailVM.AttachToParent();
            }

            Validate();

            // Sorting comes last and replaces Details with a new sorted collection.
            OrderDetails();
        }

        /// <summary>
        /// Makes the nodes of the control tree
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                // A new list is built on every read, so changing it leaves Details untouched.
                return Details.ToList<BaseValidatingViewModel>();
            }
        }

        /// <summary>
        /// Measurments of nominal values
        /// </summary>
        public ObservableCollection<TemperatureCalibrationKitDetail> Details { get; set; }

        public override bool IsValid
        {
            get
            {
                if (!base.IsValid)
                    return false;
                // A kit with no details passes this check, because All over an empty list is true.
                return Details.All(x => x.IsValid);
            }
        }

        public override IndicationResult ValidationResult
        {
            get
            {
                // Failure2 outranks Warning, so one invalid detail fails the whole kit even if the
                // rest only warn.
                if ((base.ValidationResult == IndicationResult.Failure2) || (Details.Any(x => !x.IsValid)))
                    return IndicationResult.Failure2;

                if (base.ValidationResult == IndicationResult.Warning || Details.Any(x => x.HasWarnings))
                    return IndicationResult.Warning;

                return IndicationResult.Ok;
            }
        }

        /// <summary>
        /// The command is created on first read and reused afterwards.
        /// </summary>
        public DelegateCommand AddThermometerNominalCommand => _addThermometerNominalCommand ?? (_addThermometerNominalCommand = new DelegateCommand(() => AddThermometerNominal()));

        public TemperatureCalibrationKitDetail AddThermometerNominal()
        {
            var detail = TemperatureCalibrationKitDetail.CreateNewThermometerDetail(this);
            if (!detail.IsPropertyChangedEventAssigned)
                detail.PropertyChanged += ThermometerDetail_PropertyChanged;

            Details.Add(detail);
            detail.AttachToParent();

            // OrderDetails replaces the collection, so the returned detail is the caller's direct
            // handle to the new entry.
            OrderDetails();

            RaisePropertyChanged(() => ValidationResult);
            RaisePropertyChanged(() => ValidationResultTooltip);
            RaisePropertyChanged(() => Details);
            ValidateProperty(() => Details);
            return detail;
        }

        public override PRIRONOR.Certificates.Common.ArmService.Equipment GetSaveableEntity()
        {
            // A loaded equipment is reused, so any of its fields not set below keep their loaded
            // values.
            ThermometerEquipment temperature = this._equipment ?? new ThermometerEquipment();
            temperature.CalibrationDue = CalibrationDue;
            temperature.CertificateNumber = CertificateNumber;
            temperature.DateOfIssue = DateOfIssue;
            temperature.EquipmentNumber = EquipmentNumber;
            temperature.IsPrimary = IsPrimary;
            // Order is this kit's position in the parent's list.
            temperature.Order = ParentViewModel.GetOrder(this);
            temperature.CalibrationLab = CalibrationLab;
            temperature.Description1 = Description1;
            temperature.Description2 = Description2;
            temperature.SortOrder = this.SortOrder;
            
            // Details are saved in their current Nominal order.
            temperature.Details = GetDetails();

            var equipment = temperature.GetSaveableEquipment();
            // The service type is filled in only when the saveable entity has no EquipmentType.
            if (equipment.EquipmentType == null) equipment.EquipmentType = this.ServiceEquipmentType;
            return equipment;
        }

        public override bool MatchFilter(NorreRo.Core.Models.EquipmentFilter filter)
        {
            if (!base.MatchFilter(filter))
                return false;

            // Only 'Regular' thermometers that are neither industrial nor set
            if (filter.IsCustomSet != null && filter.IsCustomSet.Value)
                return false;
            // A filter naming any weight system never matches a thermometer kit.
            if (!String.IsNullOrWhiteSpace(filter.WeightSystem))
                return false;

            return true;
        }

        public void OrderDetails()
        {
            // OrderBy is stable, so details with equal Nominal keep their relative order. For
            // example, nominals 160, 50, 100 become 50, 100, 160. The old collection is cleared
            // before a new one is assigned, so a view still holding the old collection sees it
            // empty until it rebinds on the Details notification.
            var items = Details.OrderBy(x => x.Nominal).ToList();
            Details.Clear();
            Details = new ObservableCollection<TemperatureCalibrationKitDetail>(items);
            RaisePropertyChanged(() => Details);
        }

        public void RemoveNominal (TemperatureCalibrationKitDetail detail)
        {
            // Details.Remove is passed as a callback to RaiseVerifyChange, which asks for
            // confirmation with the translated prompt. The lines below run once RaiseVerifyChange
            // returns.
            ScreenEventManager.RaiseVerifyChange(ParentViewModel.Translations["TemperatureCalibrationKitNominalDeleteVerification"], () => Details.Remove(detail), null, false);

            RaisePropertyChanged(() => Details);
            ValidateProperty(() => Details);
            ParentViewModel.RaiseOnThermometerDetailRemoved();
        }

        protected override void ResetDetails()
        {
            if (Details != null)
            {
                // Existing details are dropped, and one validated, attached detail is added for
                // each default nominal.
                Details.Clear();
                foreach (var value in ThermometerDefaults)
                {
                    TemperatureCalibrationKitDetail detailVM = TemperatureCalibrationKitDetail.InitializeDefaultDetail(this, value);
                    if (!detailVM.IsPropertyChangedEventAssigned)
                        detailVM.PropertyChanged += ThermometerDetail_PropertyChanged;

                    Details.Add(detailVM);

                    detailVM.Validate();
                    detailVM.AttachToParent();
                }
            }
            OrderDetails();
        }

        List<ThermometerEquipment.Detail> GetDetails()
        {
            // Each detail's saveable form is taken in current list order.
            return Details.Select(detail => detail.GetSaveableDetail()).ToList();
        }

        public int GetOrder(TemperatureCalibrationKitDetail detail)
        {
            // Returns the index in the sorted list, or -1 when the detail is not in it.
            return this.Details.IndexOf(detail);
        }

        private void ThermometerDetail_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change on any detail refreshes the kit's result and tooltip, but only a Nominal
            // change re-sorts the list.
            RaisePropertyChanged (() => ValidationResult);
            RaisePropertyChanged (() => ValidationResultTooltip);
            if (e.PropertyName == "Nominal")
            {
                OrderDetails();
            }
        }
    }
}
