/*
 * Builds and saves the measurement units screen of a certificate. InitializeViewModel fills Parts
 * either from the readings saved in the certificate, when it is resumed, or from the readings
 * configured for the device model. In both cases the parts are grouped by section, and the screen
 * then loads four key-value settings used for transmitter multiplier and adder lookups. The four
 * factor properties match transmitter sensor parts of the system definition against those
 * settings, so they give null until InitializeViewModel has run. Save maps the screen back into
 * the certificate's measurement units data and replaces its parts with the ones edited here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.LookupFiles;
using NorreRo.PCC.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart;
using PRIRONOR.Certificates.PCC.Models.SystemPart;
using PRIRONOR.Certificates.PCC.Specification;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.MeasurementUnits
{
    public class MeasurementUnitsVM : BaseVM<IPCCCertificate>
    {
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ITypeMapper _mapper;
        private readonly IScreenChildFactory _screenChildFactory;

        /// <summary>
        /// Parts is created once here and is get-only; later initialisations only clear and refill
        /// it, so bindings keep the same collection instance. Moving to the next screen asks the
        /// certificate's specification to verify changes made on this screen.
        /// </summary>
        public MeasurementUnitsVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            Parts = new ObservableCollection<GroupedSystemPartInfoBaseVM>();
            _mapper = mapper;
            _screenChildFactory = screenChildFactory;
            _certificateDataFactory = certificateDataFactory;
            OnMovingNext += delegate { CurrentCertificate.Specification.VerifyChanges(this); };
            Header = new HeaderVM(this, ScreenName) { IsOptionVisible = false };
            Footer = new FooterVM(this);
        }

        /// <summary>
        /// These stay null until InitializeViewModel loads them; the factor getters use
        /// null-conditional access, so before that they fall through to null.
        /// </summary>
        private GenericKeyValueSettingValues _keyValuesAdderFrom;
        private GenericKeyValueSettingValues _keyValuesAdderTo;
        private GenericKeyValueSettingValues _keyValuesMultiplierFrom;
        private GenericKeyValueSettingValues _keyValuesMultiplierTo;

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Clearing first keeps a repeated initialisation from adding a second set of groups.
            Parts.Clear();
            if (CurrentCertificate.IsResumed)
            {
                // A resumed certificate restores the screen from its saved data. Each saved part
                // gets a system-part view model from the factory, the mapper fills it, and the
                // parts are grouped by Section with one group view model per section, in order of
                // first appearance. If MeasurementUnits is null, the whole chain short-circuits
                // and the ?? supplies an empty sequence.
                _mapper.Map(CurrentCertificate.MeasurementUnits, this);
                Parts.AddRange(
                    CurrentCertificate.MeasurementUnits?.Parts.Select(
                            si => _mapper.Map<ReadingPartBase, SystemPartInfoBaseVM>(si, _screenChildFactory.CreateSystemPart(this, si, SettingName.MeasurementUnits)))
                        .GroupBy(sp => sp.Section)
                        .Select(grp => _screenChildFactory.CreateMeasurementPartGroup(this, grp.Key, grp)) ??
                    Enumerable.Empty<GroupedSystemPartInfoBaseVM>());
            }
            else
            {
                // A new certificate starts from the readings configured for the device model. A
                // null result from GetReadings gives no groups rather than an exception.
                Parts.AddRange(
                    PCCSettings.GetReadings(SettingName.MeasurementUnits, SettingType.General, CurrentCertificate.Device.Model)
                        ?.Select(si => _mapper.Map<ReadingPart, SystemPartInfoBaseVM>(si, _screenChildFactory.CreateSystemPart(this, si)))
                        .GroupBy(sp => sp.Section)
                        .Select(grp => _screenChildFactory.CreateMeasurementPartGroup(this, grp.Key, grp)) ?? Enumerable.Empty<GroupedSystemPartInfoBaseVM>()
                );
            }

            // All four lookups are keyed by the same device model as the readings.
            _keyValuesMultiplierFrom = PCCSettings.GetGenericKeyValueSetting(SettingName.Transmitter_Multiplier_From, SettingType.Screen, CurrentCertificate.Device.Model);
            _keyValuesMultiplierTo = PCCSettings.GetGenericKeyValueSetting(SettingName.Transmitter_Multiplier_To, SettingType.Screen, CurrentCertificate.Device.Model);
            _keyValuesAdderFrom = PCCSettings.GetGenericKeyValueSetting(SettingName.Transmitter_Adder_From, SettingType.Screen, CurrentCertificate.Device.Model);
            _keyValuesAdderTo = PCCSettings.GetGenericKeyValueSetting(SettingName.Transmitter_Adder_To, SettingType.Screen, CurrentCertificate.Device.Model);
            // Groups are initialised only after all of them exist in Parts; the explicit
            // notification is then raised for the Parts property itself.
            foreach (var part in Parts) part.InitializeViewModel();
            RaisePropertyChanged(nameof(Parts));
        }

        /// <summary>
        /// The decision uses the configured readings even for a resumed certificate, so the screen
        /// shows only when the model has at least one reading configured.
        /// </summary>
        public override bool ShouldDisplay()
        {
            return PCCSettings.GetReadings(SettingName.MeasurementUnits, SettingType.General, CurrentCertificate.Device.Model).Any();
        }

        /// <summary>
        /// Messages from every group are flattened into one sequence for the screen.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Parts.SelectMany(sp => sp.Messages);
        }

        public ObservableCollection<GroupedSystemPartInfoBaseVM> Parts { get; }


        /// <summary>
        /// The comparison ignores case, so "Ozone Sensor" also hides the calibration date; every
        /// other model shows it.
        /// </summary>
        public bool IsCalibrationDate => !IsOzoneSensor;
        public bool IsOzoneSensor => string.Equals(CurrentCertificate.Device.Model, "OZONE SENSOR", StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// With no groups, All returns true, so validity then rests on the base check alone.
        /// </summary>
        public override bool IsValid => base.IsValid && Parts.All(i => i.IsValid);

        /// <summary>
        /// Mapping writes into the existing data object, or into a new one from the factory when
        /// none exists yet. The parts are then rebuilt from every group's system parts, and
        /// base.Save runs only after the certificate data is up to date.
        /// </summary>
        protected override void Save()
        {
            CurrentCertificate.MeasurementUnits = _mapper.Map<MeasurementUnitsVM, MeasurementUnitsData>(this, CurrentCertificate.MeasurementUnits ?? _certificateDataFactory.CreateMeasurementUnitsData());
            CurrentCertificate.MeasurementUnits.Parts.Clear();
            // OfType keeps only results that are ReadingPartBase, so a null or other model from
            // ToModel is dropped silently.
            CurrentCertificate.MeasurementUnits.Parts.AddRange(Parts.SelectMany(sp => sp.SystemParts).Select(sp => sp.ToModel()).OfType<ReadingPartBase>());
            base.Save();
        }

        /// <summary>
        /// Only SystemPartSensor parts named TRANSMITTER_PART count, compared ignoring case. Each
        /// part's Model is looked up as a key in the multiplier-from setting, and parts with no
        /// match or an empty value are skipped. Example: transmitter parts with models "A" and "B",
        /// and a setting that only has "b" mapped to "1.5", yield 1.5. The getter gives null when
        /// there is no system definition, no match, or the settings are not loaded.
        /// </summary>
        public decimal? MultiplierFactorFrom
        {
            get
            {
                var systemDefinition = CurrentCertificate.SystemDefinition;
                if (systemDefinition == null) return null;
                return systemDefinition.SystemParts
                    .OfType<SystemPartSensor>()
                    .Where(part => string.Equals(part.Name, "TRANSMITTER_PART", StringComparison.InvariantCultureIgnoreCase))
                    .Select(part =>  _keyValuesMultiplierFrom?.KeyValues.FirstOrDefault(kv => string.Equals(kv.Key, part.Model, StringComparison.InvariantCultureIgnoreCase))?.Value)
                    .Where(v => !string.IsNullOrEmpty(v))
                    .Select(v =>
                    {
                        decimal value;
                        // An unparsable value yields null and is not skipped. FirstOrDefault then
                        // returns that null even if a later transmitter part has a parsable value.
                        // Parsing uses the invariant culture, so a value reads the same in
                        // every locale.
                        return decimal.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : (decimal?)null;
                    })
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// This follows the same lookup and parsing as MultiplierFactorFrom, using the
        /// multiplier-to setting.
        /// </summary>
        public decimal? MultiplierFactorTo
        {
            get
            {
                var systemDefinition = CurrentCertificate.SystemDefinition;
                if (systemDefinition == null) return null;
                return systemDefinition.SystemParts
                    .OfType<SystemPartSensor>()
                    .Where(part => string.Equals(part.Name, "TRANSMITTER_PART", StringComparison.InvariantCultureIgnoreCase))
                    .Select(part => _keyValuesMultiplierTo?.KeyValues.FirstOrDefault(kv => string.Equals(kv.Key, part.Model, StringComparison.InvariantCultureIgnoreCase))?.Value)
                    .Where(v => !string.IsNullOrEmpty(v))
                    .Select(v =>
                    {
                        decimal value;
                        return decimal.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : (decimal?)null;
                    })
                    .FirstOrDefault();
            }
        }
        /// <summary>
        /// This follows the same lookup and parsing as MultiplierFactorFrom, using the adder-from
        /// setting.
        /// </summary>
        public decimal? AdderFactorFrom
        {
            get
            {
                var systemDefinition = CurrentCertificate.SystemDefinition;
                if (systemDefinition == null) return null;
                return systemDefinition.SystemParts
                    .OfType<SystemPartSensor>()
                    .Where(part => string.Equals(part.Name, "TRANSMITTER_PART", StringComparison.InvariantCultureIgnoreCase))
                    .Select(part => _keyValuesAdderFrom?.KeyValues.FirstOrDefault(kv => string.Equals(kv.Key, part.Model, StringComparison.InvariantCultureIgnoreCase))?.Value)
                    .Where(v => !string.IsNullOrEmpty(v))
                    .Select(v =>
                    {
                        decimal value;
                        return decimal.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : (decimal?)null;
                    })
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// This follows the same lookup and parsing as MultiplierFactorFrom, using the adder-to
        /// setting.
        /// </summary>
        public decimal? AdderFactorTo
        {
            get
            {
                var systemDefinition = CurrentCertificate.SystemDefinition;
                if (systemDefinition == null) return null;
                return systemDefinition.SystemParts
                    .OfType<SystemPartSensor>()
                    .Where(part => string.Equals(part.Name, "TRANSMITTER_PART", StringComparison.InvariantCultureIgnoreCase))
                    .Select(part => _keyValuesAdderTo?.KeyValues.FirstOrDefault(kv => string.Equals(kv.Key, part.Model, StringComparison.InvariantCultureIgnoreCase))?.Value)
                    .Where(v => !string.IsNullOrEmpty(v))
                    .Select(v =>
                    {
                        decimal value;
                        return decimal.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : (decimal?) null;
                    })
                    .FirstOrDefault();
            }
        }

        private DateTime? _calibrationDue;

        /// <summary>
        /// The setter raises the change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public DateTime? CalibrationDue
        {
            get => _calibrationDue;
            set
            {
                _calibrationDue = value; 
                RaisePropertyChanged();
            }
        }
    }
}
