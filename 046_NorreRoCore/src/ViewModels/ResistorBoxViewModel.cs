/*
 * Edits one resistor box record: the loading constructor reads uncertainty from the record and the
 * certified value and temperature coefficient from its typed details, while the other constructor
 * starts a new box with only the coefficient set. Every setter rounds to a fixed number of
 * decimals before raising change notification, so the stored values already have their final
 * precision. GetSaveableEntity adds the details, serialized to XML, and the uncertainty onto the
 * base entity. It throws if any of the three values is null, and the validator at the end of the
 * file reports exactly those null cases.
 */
using System;
using System.Collections.Generic;
using FluentValidation;
using NorreRo.Core.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class ResistorBoxViewModel : BaseTitratorEquipmentViewModel
    {
        public ResistorBoxViewModel(EquipmentViewModel viewModel, Equipment equipment) : base(viewModel, equipment)
        {
            // The override of GetTitratorEquipment below wraps the record in a
            // ResistorBoxEquipment, which is what lets the as-cast reach the typed Details.
            ResistorBoxEquipment entity = GetTitratorEquipment(equipment) as ResistorBoxEquipment;
            UncertaintyResistor = equipment.Uncertainty;
            CertifiedValue = entity.Details.CertifiedValue;
            TemperatureCoefficient = entity.Details.TemperatureCoefficient;
        }

        public ResistorBoxViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed) : base(viewModel, equipmentType, editingAllowed)
        {
            // A new box gets a coefficient of 5, while certified value and uncertainty stay null,
            // so validation flags them until the user enters them.
            TemperatureCoefficient = DefaultTemperatureCoefficient;
        }

        /// <summary>
        /// Decimal places kept by the setters below, for example four for the certified value.
        /// </summary>
        public const int CertifiedValuePrecision = 4;
        public const int UncertaintyResistorPrecision = 1;
        public const int TemperatureCoefficientPrecision = 1;

        private static readonly decimal DefaultTemperatureCoefficient = 5;

        #region Properties

        private decimal? _certifiedValue;
        public decimal? CertifiedValue
        {
            get => _certifiedValue;
            set
            {
                // Null passes through unrounded, and a value such as 100.12344 is stored as
                // 100.1234.
                _certifiedValue = value?.Round(CertifiedValuePrecision);
                RaisePropertyChanged(() => CertifiedValue);
            }
        }

        private double? _uncertainty;
        public double? UncertaintyResistor
        {
            get => _uncertainty;
            set
            {
                // Uncertainty is a double kept to one decimal, so 0.34 is stored as 0.3.
                _uncertainty = value?.Round(UncertaintyResistorPrecision);
                RaisePropertyChanged(() => UncertaintyResistor);
            }
        }

        private decimal? _temperatureCoefficient;
        public decimal? TemperatureCoefficient
        {
            get => _temperatureCoefficient;
            set
            {
                _temperatureCoefficient = value?.Round(TemperatureCoefficientPrecision);
                RaisePropertyChanged(() => TemperatureCoefficient);
            }
        }

        public override bool SerialNumberRequired => true;

        public override bool CertificateNumberRequired => true;
        
        public override bool SupplierRequired => true;

        #endregion

        public override Equipment GetSaveableEntity()
        {
            Equipment equipment = base.GetSaveableEntity();

            // Details are written as the serialized XML's InnerXml string rather than as separate
            // columns on the record.
            ResistorBoxEquipmentDetails details = new ResistorBoxEquipmentDetails
            {
                CertifiedValue = CertifiedValue ?? throw new ArgumentNullException(nameof(CertifiedValue)),
                TemperatureCoefficient = TemperatureCoefficient ?? throw new ArgumentNullException(nameof(TemperatureCoefficient))
            };
            equipment.Details = details.Serialize().InnerXml;
            // As with the details above, a missing value throws instead of producing a partly
            // filled record.
            equipment.Uncertainty = UncertaintyResistor ?? throw new ArgumentNullException(nameof(UncertaintyResistor));

            return equipment;
        }

        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            // Draws from the parent's resistor box collection, not the lists kept for other
            // equipment types.
            return ParentViewModel.ResistorBoxEquipment;
        }

        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            return new ResistorBoxEquipment(equipment);
        }

        protected override TitratorEquipmentBase GetTitratorEquipment()
        {
            return new ResistorBoxEquipment();
        }
    }

    /// <summary>
    /// Each of the three values is only checked for presence, because range and precision are
    /// handled by the setters' rounding.
    /// </summary>
    public class ResistorBoxViewModelValidator : BaseTitratorEquipmentViewModelValidator<ResistorBoxViewModel>
    {
        public ResistorBoxViewModelValidator()
        {
            RuleFor(x => x.CertifiedValue)
                .Must((vm, p) => p != null).WithMessage("ResistorBoxCertifiedValueValidationFailed");
            RuleFor(x => x.UncertaintyResistor)
                .Must((vm, p) => p != null).WithMessage("ExpandedUncertaintyResistorValidationFailed");
            RuleFor(x => x.TemperatureCoefficient)
                .Must((vm, p) => p != null).WithMessage("TemperatureCoefficientValidationFailed");
        }
    }
}
