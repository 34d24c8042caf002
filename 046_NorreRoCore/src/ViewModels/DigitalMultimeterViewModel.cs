/*
 * Edits a multimeter equipment record. Its voltage and current specification lives in a details
 * object that is stored as XML. One constructor loads a saved entity through the
 * DigitalMultimeterEquipment wrapper and fills any absent current values from the class defaults;
 * the other seeds a new entry with the same current figures plus voltage starting values. Every
 * property setter notifies bound views, and the six current setters also round. GetSaveableEntity
 * reverses the load: it takes the base entity, copies ModelType and serializes a fresh details
 * object into Details, while the validator accepts only a ModelType of 1 to 15 characters.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FluentValidation;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Extensions;
using NorreRo.Core.Models;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
	public class DigitalMultimeterViewModel : BaseTitratorEquipmentViewModel
	{
        /// <summary>
        /// Number of decimal places passed to the Round extension by the six current setters;
        /// Range, ReadingPercent and RangePercent are stored without rounding.
        /// </summary>
        private const int CurrentPrecision = 3;

        /// <summary>
        /// Fallbacks used only by the loading constructor when a saved record's details hold null
        /// for a current value; the new-entry constructor repeats these figures as literals, so
        /// both places must change together.
        /// </summary>
        private static readonly decimal DefaultRangeCurrentAt1A = 1000;
        private static readonly decimal DefaultRangeCurrentAt100mA = 100;
        private static readonly decimal DefaultReadingCurrentPercentAt1A = 0.0500m;
        private static readonly decimal DefaultReadingCurrentPercentAt100mA = 0.025m;
        private static readonly decimal DefaultRangeCurrentPercentAt1A = 0.005m;
        private static readonly decimal DefaultRangeCurrentPercentAt100mA = 0.005m;

        /// <summary>
        /// All numeric backing fields are nullable, so a cleared form field stays null until
        /// GetSaveableEntity decides how to store it.
        /// </summary>
        private decimal? _range;
	    private decimal? _readingPercent;
	    private decimal? _rangePercent;
	    private string _modelType;
        private string _dcVoltageAccuracy;
        private string _dcCurrentAccuracy;
        private decimal? _rangeCurrentAt1A;
        private decimal? _rangeCurrentAt100mA;
        private decimal? _readingCurrentPercentAt1A;
        private decimal? _readingCurrentPercentAt100mA;
        private decimal? _rangeCurrentPercentAt1A;
        private decimal? _rangeCurrentPercentAt100mA;

        public DigitalMultimeterViewModel(EquipmentViewModel viewModel, Equipment equipment) : base(viewModel, equipment)
        {
            // The one-argument GetTitratorEquipment override returns a DigitalMultimeterEquipment,
            // so this cast yields a non-null wrapper around the stored entity.
            var fluke = GetTitratorEquipment(equipment) as DigitalMultimeterEquipment;
            ModelType = equipment.ModelType;
            DcVoltageAccuracy = fluke.Details.DcVoltageAccuracy;
            // Voltage figures are copied as stored, with no fallback, unlike the current figures
            // below.
            Range = fluke.Details.VoltageValue;
            ReadingPercent = fluke.Details.ReadingPercent;
            RangePercent = fluke.Details.RangePercent;
            // Each ?? substitutes the class default only when the stored value is null, so a
            // stored 0 is kept; assigning through the properties applies the setter rounding to
            // loaded values too.
            DcCurrentAccuracy = fluke.Details.DcCurrentAccuracy ?? "2 years Tcal +/- 5°C";
            RangeCurrentAt1A = fluke.Details.RangeCurrentAt1A ?? DefaultRangeCurrentAt1A;
            RangeCurrentAt100mA = fluke.Details.RangeCurrentAt100mA ?? DefaultRangeCurrentAt100mA;
            ReadingCurrentPercentAt1A = fluke.Details.ReadingCurrentPercentAt1A ?? DefaultReadingCurrentPercentAt1A;
            ReadingCurrentPercentAt100mA = fluke.Details.ReadingCurrentPercentAt100mA ?? DefaultReadingCurrentPercentAt100mA;
            RangeCurrentPercentAt1A = fluke.Details.RangeCurrentPercentAt1A ?? DefaultRangeCurrentPercentAt1A;
            RangeCurrentPercentAt100mA = fluke.Details.RangeCurrentPercentAt100mA ?? DefaultRangeCurrentPercentAt100mA;
        }

	    public DigitalMultimeterViewModel(EquipmentViewModel viewModel, EquipmentType equipmentType, bool editingAllowed) : base(viewModel, equipmentType, editingAllowed)
	    {
            // Starting values for a new multimeter; ModelType is left null, so the validator
            // rejects the entry until one is typed.
            const int TenVolts = 10000;
            DcVoltageAccuracy = "2 years Tcal +/- 5°C";
            Range = TenVolts;
            ReadingPercent = 0.003m;
            RangePercent = 0.0005m;
            DcCurrentAccuracy = "2 years Tcal +/- 5°C";
            // Same figures as the Default constants the loading constructor falls back to.
            RangeCurrentAt1A = 1000;
            RangeCurrentAt100mA = 100;
            ReadingCurrentPercentAt1A = 0.0500m;
            ReadingCurrentPercentAt100mA = 0.025m;
            RangeCurrentPercentAt1A = 0.005m;
            RangeCurrentPercentAt100mA = 0.005m;
        }
        
	    public string ModelType
	    {
	        get { return _modelType; }
	        set
	        {
	            _modelType = value;
	            RaisePropertyChanged(() => ModelType);
	        }
	    }
        
        public string DcVoltageAccuracy
        {
            get { return _dcVoltageAccuracy; }
            set
            {
                _dcVoltageAccuracy = value;
                RaisePropertyChanged(() => DcVoltageAccuracy);
            }
        }

        public string DcCurrentAccuracy
        {
            get { return _dcCurrentAccuracy; }
            set
            {
                _dcCurrentAccuracy = value;
                RaisePropertyChanged(() => DcCurrentAccuracy);
            }
        }

        public decimal? RangeCurrentAt1A
        {
            get { return _rangeCurrentAt1A; }
            set
            {
                // The null-conditional keeps a cleared value null; only a present value is passed
                // to Round with CurrentPrecision.
                _rangeCurrentAt1A = value?.Round(CurrentPrecision);
                RaisePropertyChanged(() => RangeCurrentAt1A);
            }
        }

        public decimal? RangeCurrentAt100mA
        {
            get { return _rangeCurrentAt100mA; }
            set
            {
                _rangeCurrentAt100mA = value?.Round(CurrentPrecision);
                RaisePropertyChanged(() => RangeCurrentAt100mA);
            }
        }

        public decimal? ReadingCurrentPercentAt1A
        {
            get { return _readingCurrentPercentAt1A; }
            set
            {
                _readingCurrentPercentAt1A = value?.Round(CurrentPrecision);
                RaisePropertyChanged(() => ReadingCurrentPercentAt1A);
            }
        }

        public decimal? ReadingCurrentPercentAt100mA
        {
            get { return _readingCurrentPercentAt100mA; }
            set
            {
                _readingCurrentPercentAt100mA = value?.Round(CurrentPrecision);
                RaisePropertyChanged(() => ReadingCurrentPercentAt100mA);
            }
        }

        public decimal? RangeCurrentPercentAt1A
        {
            get { return _rangeCurrentPercentAt1A; }
            set
            {
                _rangeCurrentPercentAt1A = value?.Round(CurrentPrecision);
                RaisePropertyChanged(() => RangeCurrentPercentAt1A);
            }
        }

        public decimal? RangeCurrentPercentAt100mA
        {
            get { return _rangeCurrentPercentAt100mA; }
            set
            {
                _rangeCurrentPercentAt100mA = value?.Round(CurrentPrecision);
                RaisePropertyChanged(() => RangeCurrentPercentAt100mA);
            }
        }

        public decimal? Range
        {
            get { return _range; }
            set
            {
                // Stored without rounding, unlike the six current properties above.
                _range = value;
                RaisePropertyChanged(() => Range);
            }
        }

        public decimal? ReadingPercent
        {
            get { return _readingPercent; }
            set
            {
                _readingPercent = value;
                RaisePropertyChanged(() => ReadingPercent);
            }
        }

        public decimal? RangePercent
        {
            get { return _rangePercent; }
            set
            {
                _rangePercent = value;
                RaisePropertyChanged(() => RangePercent);
            }
        }

        /// <summary>
        /// Serial number, certificate number and supplier are all required for this equipment type.
        /// </summary>
        public override bool SerialNumberRequired
	    {
		    get { return true; }
	    }

	    public override bool CertificateNumberRequired
	    {
		    get { return true; }
	    }

	    public override bool SupplierRequired
	    {
		    get { return true; }
	    }

	    public override Equipment GetSaveableEntity()
        {
            // The base fills the shared fields; this method adds only ModelType and the serialized
            // details.
            var equipment = base.GetSaveableEntity();
            
            // A null voltage figure is saved as 0 and a null accuracy text as an empty string, so
            // a blank Range is stored as 0, while the six current figures are passed through as
            // nullable values.
            var detailsElement = new DigitalMultimeterEquipmentDetails
            {
                VoltageValue = Range.GetValueOrDefault(),
                ReadingPercent = ReadingPercent.GetValueOrDefault(),
                RangePercent = RangePercent.GetValueOrDefault(),
                DcVoltageAccuracy = DcVoltageAccuracy ?? "",
                DcCurrentAccuracy = DcCurrentAccuracy ?? "",
                RangeCurrentAt1A = RangeCurrentAt1A,
                RangeCurrentAt100mA = RangeCurrentAt100mA,
                ReadingCurrentPercentAt1A = ReadingCurrentPercentAt1A,
                ReadingCurrentPercentAt100mA = ReadingCurrentPercentAt100mA,
                RangeCurrentPercentAt1A = RangeCurrentPercentAt1A,
                RangeCurrentPercentAt100mA = RangeCurrentPercentAt100mA
            };

            equipment.ModelType = ModelType;
            // Details receives the details object as an XML string, the form the loading
            // constructor reads back through DigitalMultimeterEquipment.
            equipment.Details = detailsElement.Serialize().InnerXml;
            return equipment;
        }

        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
	    {
	        // Returns the parent's collection of multimeter entries rather than a list built here.
	        return ParentViewModel.DigitalMultimeterEquipment;
	    }

        /// <summary>
        /// An empty filter matches everything; otherwise a case-insensitive prefix match on the
        /// model type. A null ModelType with a non-empty filter does not match.
        /// </summary>
        protected override bool MatchFilterForDerivedClass(EquipmentFilter filter)
	    {
	        // Example: filter "ab" matches ModelType "ABC" but not "CAB"; a filter of only spaces
	        // counts as empty and matches all.
	        return string.IsNullOrWhiteSpace(filter.ModelType) || 
	               (ModelType ?? "").StartsWith(filter.ModelType, StringComparison.InvariantCultureIgnoreCase);
	    }

	    protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
		{
			// Wraps an existing entity; the loading constructor relies on this to reach the typed
			// details.
			return new DigitalMultimeterEquipment(equipment);
		}
	    
	    protected override TitratorEquipmentBase GetTitratorEquipment()
	    {
		    // Gives an empty wrapper with no stored entity behind it.
		    return new DigitalMultimeterEquipment();
	    }
	}

	public class DigitalMultimeterViewModelValidator: 
        BaseTitratorEquipmentViewModelValidator<DigitalMultimeterViewModel>
    {
        public DigitalMultimeterViewModelValidator()
        {
            // Null is treated as empty, so null, "" and any text over 15 characters fail;
            // whitespace-only text of 1 to 15 characters passes.
            RuleFor(x => x.ModelType).Must((vm, p) => (p ?? "").Length >= 1 && (p ?? "").Length <= 15)
                             .WithMessage("DigitalMultimeterModelTypeValidation");
        }
    }
}
