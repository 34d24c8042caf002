/*
 * Backs a system-part screen that records manufacturer, model, part number, serial number,
 * calibration due date and a measurement unit picked from a list. The named constructor looks up a
 * screen setting for the certificate's device model and turns its values into the unit options.
 * InitializeViewModel then preselects the setting's default among them, so it has to run after
 * construction. ToModel copies the entered values into a new part model through the mapper, and
 * the validator requires every field only while the part is Mandatory.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.Attributes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Core;
using PRIRONOR.Certificates.PCC.Models.SystemPart;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    [System.Serializable]
    public class SystemPartManUnitDateVM : SystemPartInfoBaseVM
    {
        #region Properties

        private string _Manufacturer;
        private string _Model;
        private string _PartNumber;
        private string _SerialNumber;
        private DateTime? _CalibrationDue;
        /// <summary>
        /// Holds the chosen entry from AllMeasurementUnits; it stays null until InitializeViewModel
        /// finds a matching default or the setter is called.
        /// </summary>
        private OptionItem<string> _MeasurementUnits;

        [MiraCalImportExport(Order = 1)]
        public string Manufacturer { get => _Manufacturer; set => Set(ref _Manufacturer, value, "Manufacturer"); }

        [MiraCalImportExport(Order = 2)]
        public string Model { get => _Model; set => Set(ref _Model, value, "Model"); }

        [MiraCalImportExport(Order = 3)]
        public string PartNumber { get => _PartNumber; set => Set(ref _PartNumber, value, "PartNumber"); }

        [MiraCalImportExport(Order = 4)]
        public string SerialNumber { get => _SerialNumber; set => Set(ref _SerialNumber, value, "SerialNumber"); }

        [MiraCalImportExport(Order = 5)]
        public DateTime? CalibrationDue { get => _CalibrationDue; set => Set(ref _CalibrationDue, value, "CalibrationDue"); }

        [MiraCalImportExport(Order = 6)]
        public OptionItem<string> MeasurementUnits { get => _MeasurementUnits; set => Set(ref _MeasurementUnits, value, "MeasurementUnits"); }

        /// <summary>
        /// The units the part's screen setting lists for the device model (empty without a setting).
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<OptionItem<string>> AllMeasurementUnits { get; set; } = new System.Collections.ObjectModel.ObservableCollection<OptionItem<string>>();

        /// <summary>
        /// Stays null unless the named constructor found a setting, and then InitializeViewModel
        /// skips the unit preselection.
        /// </summary>
        private readonly NorreRo.PCC.LookupFiles.GenericSettingValues _genericSettings;

        #endregion Properties

        #region Contructors

        /// <summary>
        /// Leaves every base dependency and _genericSettings unset, so no unit options are built.
        /// </summary>
        protected SystemPartManUnitDateVM() { }

        public SystemPartManUnitDateVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
                                       IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
                                       BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        { }

        /// <summary>
        /// A named part: its units and default unit come from the part's screen setting for the
        /// device model, as for the tag/unit/date part.
        /// </summary>
        public SystemPartManUnitDateVM(string name, IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
                                       IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
                                       BaseVM<IPCCCertificate> parentVm)
            : this(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
            // Runs after the chained constructor, so CurrentCertificate is read only once the base
            // constructor has run; the lookup keys on the part name, the Screen setting type and
            // the device model.
            _genericSettings = NorreRo.PCC.LookupFiles.PCCSettings.GetGenericSetting(name, NorreRo.PCC.LookupFiles.SettingType.Screen, CurrentCertificate.Device.Model);
            if (_genericSettings != null)
            {
                // Each setting value becomes an option whose label key is the value upper-cased,
                // e.g. "mS/cm" gives "Label_MeasurementUnits_MS/CM"; with no setting the empty
                // list from the initializer stays.
                AllMeasurementUnits = new System.Collections.ObjectModel.ObservableCollection<OptionItem<string>>(
                    _genericSettings.Values.Select(v => new OptionItem<string>(v, this, "Label_MeasurementUnits_" + v.ToUpperInvariant())));
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Parts built without a name have no setting, so nothing beyond the base
            // initialization happens.
            if (_genericSettings == null) return;
            // A null, empty or whitespace Default leaves the current selection untouched.
            if (!string.IsNullOrWhiteSpace(_genericSettings.Default))
            {
                // The match is a case-sensitive string comparison on each option's Value text:
                // Default "uS/cm" picks that entry, while "US/CM" matches nothing and sets
                // MeasurementUnits to null, replacing any earlier choice.
                MeasurementUnits = AllMeasurementUnits.FirstOrDefault(mt => mt.Value.ToString() == _genericSettings.Default);
            }
        }

        /// <summary>
        /// Updates the model from the current view model
        /// </summary>
        public override object ToModel()
        {
            // Fills a fresh part model from the factory with this view model's values and returns
            // it as object; which properties get copied depends on the mapper's configuration.
            return _mapper.Map<SystemPartManUnitDateVM, SystemPartManUnitDate>(this, _certificateDataFactory.CreateSystemPartManUnitDate());
        }

        #endregion Contructors
    }

    public class SystemPartManUnitDateVMValidator : MiraCalBaseValidator<SystemPartManUnitDateVM>
    {
        public SystemPartManUnitDateVMValidator() : base()
        {
            // Each rule applies only while Mandatory is true; NotEmpty rejects null, empty or
            // whitespace strings, and under the same rules below, a null date or a null unit
            // option fails.
            RuleFor(x => x.Manufacturer).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_Manufacturer");
            RuleFor(x => x.Model).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_Model");
            RuleFor(x => x.PartNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_PartNumber");
            RuleFor(x => x.SerialNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_SerialNumber");
            RuleFor(x => x.CalibrationDue).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_CalibrationDue");
            RuleFor(x => x.MeasurementUnits).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_MeasurementUnits");
        }
    }
}
