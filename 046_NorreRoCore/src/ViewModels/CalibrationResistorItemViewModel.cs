using ISFS.WPF.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// One calibration resistor row inside an equipment view model; errors, messages, translations
    /// and the equipment type name all come from that parent.
    /// </summary>
    public class CalibrationResistorItemViewModel : BaseValidatingViewModel
    {
        private readonly Func<ObservableDictionary<string, string>> _translations;
        private readonly Func<string> _equipmentType;
        private readonly Action _updateParentErrors;
        private readonly Action _updateParentMessages;

        private double? _nominalValue;
        private double? _certifiedValue;
        private string _nominalUnitOfMeasure;
        private int _order;
        private string _certifiedUnitOfMeasure;
        private bool _isOptional;

        /// <summary>
        /// This constructor is used when loading an existing equipment and preloading the resistors,
        /// we already have a range loaded, we use the parent view model as a base to get the translations
        /// and equipment type (and update parent methods)
        /// </summary>
        /// <param name="viewModel">The parent view model that houses us (in a railway viewmodel of VM's, 1 deep)</param>
        /// <param name="equipmentDetail">The detail from the original configuration</param>
        /// <param name="isOptional">if set to <c>true</c> [is optional].</param>
        public CalibrationResistorItemViewModel(BaseEquipmentViewModel viewModel, CalibrationResistorEquipmentDetail equipmentDetail, bool isOptional = false) : this(viewModel)
        {
            Order = equipmentDetail.Order;
            NominalValue = equipmentDetail.NominalValue;
            CertifiedValue = equipmentDetail.CertifiedValue;
            NominalUnitOfMeasure = equipmentDetail.NominalUnitOfMeasure;
            CertifiedUnitOfMeasure = equipmentDetail.CertifiedUnitOfMeasure;
            IsOptional = isOptional;

            // Loaded rows are validated at once so that existing invalid data shows up; the
            // equipment-type constructors skip this.
            Validate();
        }

        /// <summary>
        /// This is the case when we are initializing from the desktop client simulating an equipment type, we pass in the
        /// existing view model we create (in this case an equipment view model which will have an equipment type we use) - we will
        /// use the supplied resistance unit of measure as the default for both units (e.g. ohms or kiloohms)
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="order">The order of the item.</param>
        /// <param name="resistanceUnitOfMeasure">The resistance unit of measure.</param>
        public CalibrationResistorItemViewModel(BaseEquipmentViewModel viewModel, int order, ElectricResistanceUnit resistanceUnitOfMeasure) : this(viewModel)
        {
            NominalUnitOfMeasure = resistanceUnitOfMeasure.GetStringValue();
            // Both units start the same here; the longer constructor then overrides only the
            // certified unit.
            CertifiedUnitOfMeasure = NominalUnitOfMeasure;
            Order = order;
        }

        /// <summary>
        /// So we are using this for the default case of the both the My Documents (browsing) path and for the desktop client
        /// so this is used when we are initializing this viewModel nested into a railway and we generate it from the equipment type
        /// which is the most common case, it can also be used for default values to display when it is the desktop client
        /// </summary>
        /// <param name="viewModel">The parent view model that is housing us (in a railway vm of vm's 1 deep)</param>
        /// <param name="order">The order.</param>
        /// <param name="nominalValue">The nominal value.</param>
        /// <param name="nominalResistanceUnitOfMeasure">The nominal resistance unit of measure.</param>
        /// <param name="certifiedResistanceUnitOfMeasure">The certified resistance unit of measure.</param>
        /// <param name="isOptional">if set to <c>true</c> [is optional].</param>
        public CalibrationResistorItemViewModel(BaseEquipmentViewModel viewModel, int order, double nominalValue, ElectricResistanceUnit nominalResistanceUnitOfMeasure, ElectricResistanceUnit certifiedResistanceUnitOfMeasure, bool isOptional = false) : this(viewModel, order, nominalResistanceUnitOfMeasure)
        {
            NominalValue = nominalValue;
            CertifiedUnitOfMeasure = certifiedResistanceUnitOfMeasure.GetStringValue();
            IsOptional = isOptional;
        }

        /// <summary>
        /// This prevents us re-implementing these things in the constructors
        /// NOTE - this is private; because we want any subclass or other implementations that need to use this
        /// base view model going through the constructors, so as to ensure the appropriate behavior
        /// is in place (otherwise we will get null pointer exceptions)
        /// </summary>
        /// <param name="viewModel">The parent view model that is housing us (in a railway vm of vm's 1 deep).</param>
        private CalibrationResistorItemViewModel(BaseEquipmentViewModel viewModel)
        {
            // The parent is held only through delegates, so translations and the type name are
            // read on every access rather than copied.
            _updateParentErrors = viewModel.UpdateParentErrors;
            _updateParentMessages = viewModel.UpdateParentMessages;

            _equipmentType = () => viewModel.EquipmentTypeName;

            // Needs viewModel.ParentViewModel to be set whenever Translations is read, including
            // during validation in the constructors.
            _translations = () => viewModel.ParentViewModel.Translations;

            // Registered before the public constructors set values, so the parent hears of
            // validity changes raised by those property setters.
            AddIsValidListener(viewModel);
        }

        public ObservableDictionary<string, string> Translations
        {
            get { return _translations(); }
        }

        public string EquipmentTypeName
        {
            get { return _equipmentType(); }
        }

        public int Order
        {
            get { return _order; }
            private set
            {
                _order = value;
                RaisePropertyChanged(() => Order);
            }
        }

        public double? NominalValue
        {
            get { return _nominalValue; }
            set
            {
                _nominalValue = value;
                RaisePropertyChanged(() => NominalValue);
            }
        }

        public double? CertifiedValue
        {
            get { return _certifiedValue; }
            set
            {
                _certifiedValue = value;
                RaisePropertyChanged(() => CertifiedValue);
            }
        }

        public string NominalUnitOfMeasure
        {
            get { return _nominalUnitOfMeasure; }
            private set
            {
                _nominalUnitOfMeasure = value;
                RaisePropertyChanged(() => NominalUnitOfMeasure);
            }
        }

        public string CertifiedUnitOfMeasure
        {
            get { return _certifiedUnitOfMeasure; }
            set
            {
                _certifiedUnitOfMeasure = value;
                RaisePropertyChanged(() => CertifiedUnitOfMeasure);
            }
        }

        public bool IsOptional
        {
            get { return _isOptional; }
            set
            {
                _isOptional = value;
                RaisePropertyChanged(() => IsOptional);
            }
        }

        public override void UpdateParentErrors()
        {
            _updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            _updateParentMessages();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Gets the saveable entity.
        /// </summary>
        /// <returns>CalibrationResistorEquipmentDetail.</returns>
        public CalibrationResistorEquipmentDetail GetSaveableEntity()
        {
            // An empty nominal value, which the validator allows for optional rows, is saved as 0.
            return new CalibrationResistorEquipmentDetail(Order, NominalValue ?? 0, CertifiedValue ?? null, NominalUnitOfMeasure, CertifiedUnitOfMeasure, IsOptional);
        }
    }
}
