/*
 * Holds one micrometer's settings as bindable properties and converts between them and an
 * Equipment record. One constructor loads an existing record: it wraps the record in a
 * MicrometerEquipment and copies the model type, tolerance, resolution, repeatability and adaptor
 * fields. The other constructor starts a new entry of a given type with fixed default numbers and
 * empty adaptor strings. GetSaveableEntity reverses the load: it builds a
 * MicrometerEquipmentDetails from the properties and stores it in the record's Details as an XML
 * string. Filtering matches on a model type prefix, and the parent view model supplies the list of
 * micrometers already defined.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using NorreRo.Core.Models;

using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Equipment = PRIRONOR.Certificates.Common.ArmService.Equipment;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class MicrometerViewModel : BaseTitratorEquipmentViewModel
    {
        #region public properties
        /// <summary>
        /// Backing field for SpanOfError, which is loaded from the details' Tolerance and saved
        /// back to Tolerance.
        /// </summary>
        private decimal? _spanOfError;
        private decimal? _resolution;
        private decimal? _repeatability;
        private string _adaptorSerialNumber;
        private string _adaptorSupplier;
        private string _modelType;

        /// <summary>
        /// The model type is kept on the Equipment record itself, not inside the serialized
        /// micrometer details.
        /// </summary>
        public string ModelType
        {
            get => _modelType;
            set
            {
                _modelType = value;
                RaisePropertyChanged(() => ModelType);
            }
        }

        /// <summary>
        /// Named span of error here, but it maps to Tolerance in MicrometerEquipmentDetails in both
        /// directions.
        /// </summary>
        public decimal? SpanOfError
        {
            get => _spanOfError;
            set
            {
                _spanOfError = value;
                RaisePropertyChanged(() => SpanOfError);
            }
        }

        public decimal? Repeatability
        {
            get => _repeatability;
            set
            {
                _repeatability = value;
                RaisePropertyChanged(() => Repeatability);
            }
        }

        public decimal? Resolution
        {
            get => _resolution;
            set
            {
                _resolution = value;
                RaisePropertyChanged(() => Resolution);
            }
        }

        public string AdaptorSerialNumber
        {
            get => _adaptorSerialNumber;
            set
            {
                _adaptorSerialNumber = value;
                RaisePropertyChanged(() => AdaptorSerialNumber);
            }
        }

        public string AdaptorSupplier
        {
            get => _adaptorSupplier;
            set
            {
                _adaptorSupplier = value;
                RaisePropertyChanged(() => AdaptorSupplier);
            }
        }

        /// <summary>
        /// Micrometer entries require a serial number, a certificate number and a supplier, through
        /// these base-class overrides.
        /// </summary>
        public override bool SerialNumberRequired => true;

        public override bool CertificateNumberRequired => true;

        public override bool SupplierRequired => true;
        #endregion

        #region constructors
        public MicrometerViewModel(EquipmentViewModel viewModel, Equipment equipment)
            : base(viewModel, equipment)
        {
            // The base constructor has already taken the common fields. The micrometer values and
            // the adaptor come from the wrapper that GetTitratorEquipment builds around the same
            // record.
            var micrometerEquipmentDetails = GetTitratorEquipment(equipment) as MicrometerEquipment;
            ModelType = equipment.ModelType;
            SpanOfError = micrometerEquipmentDetails.Details.Tolerance;
            Resolution = micrometerEquipmentDetails.Details.Resolution;
            Repeatability = micrometerEquipmentDetails.Details.Repeatability;
            AdaptorSerialNumber = micrometerEquipmentDetails.Details.MicrometerAdaptor.SerialNumber;
            AdaptorSupplier = micrometerEquipmentDetails.Details.MicrometerAdaptor.Supplier;
        }

        public MicrometerViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed)
            : base(viewModel, equipmentType, editingAllowed)
        {
            //Load default settings.
            const decimal spanValue = 6;
            // These starting values stay in place until the user changes them, and
            // GetSaveableEntity saves whatever is current.
            const decimal repeatabilityValue = 2;
            const decimal resolutionValue = 1;

            SpanOfError = spanValue;
            Repeatability = repeatabilityValue;
            Resolution = resolutionValue;
            // The adaptor fields start as empty strings. ModelType is left unset, so the
            // validator's length rule fails until the user enters one.
            AdaptorSerialNumber = "";
            AdaptorSupplier = "";
        }
        #endregion

        #region public methods
        public override Equipment GetSaveableEntity()
        {
            // Starts from the base entity, which has the common fields filled, and adds the
            // micrometer-specific values on top.
            var equipment = base.GetSaveableEntity();
            // Empty numeric fields are saved as 0, so a cleared value comes back as 0 when the
            // record is loaded again.
            var micrometerEquipmentDetails = new MicrometerEquipmentDetails
            {
                Tolerance = SpanOfError ?? 0,
                Repeatability = Repeatability ?? 0,
                Resolution = Resolution ?? 0,
                MicrometerAdaptor = new MicrometerAdaptor
                {
                    SerialNumber = AdaptorSerialNumber,
                    Supplier = AdaptorSupplier
                }
            };
            equipment.ModelType = ModelType;
            // Details receives the serialized details object as its InnerXml string.
            equipment.Details = micrometerEquipmentDetails.Serialize().InnerXml;
            return equipment;
        }

        protected override bool MatchFilterForDerivedClass(EquipmentFilter filter)
        {
            // A blank or whitespace filter matches every micrometer. Otherwise ModelType must
            // start with the filter text, ignoring case: filter "mt" matches "MT-40" but not
            // "XMT". A null ModelType never matches a non-empty filter.
            return string.IsNullOrWhiteSpace(filter.ModelType) ||
                   (ModelType != null && ModelType.StartsWith(filter.ModelType, System.StringComparison.InvariantCultureIgnoreCase));
        }

        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            // The parent's micrometer collection serves as the set of entries already defined for
            // this type.
            return ParentViewModel.MicrometerEquipment;
        }

        /// <summary>
        /// Both overloads give the base class a micrometer wrapper: this one wraps an existing
        /// record, and the next one wraps an empty one.
        /// </summary>
        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            return new MicrometerEquipment(equipment);
        }

        protected override TitratorEquipmentBase GetTitratorEquipment()
        {
            return new MicrometerEquipment();
        }

        #endregion
    }
}
