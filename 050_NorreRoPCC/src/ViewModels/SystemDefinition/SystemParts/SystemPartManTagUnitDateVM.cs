using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.PCC.LookupFiles;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.TypeMapping;
using System;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    /// <summary>
    ///   Instrument information with sensor tag unit and date due minimum fields input list
    /// </summary>
    [System.Serializable]
    public class SystemPartManTagUnitDateVM : SystemPartInfoBaseVM
    {

        /// <summary>
        /// Gets or sets all measurement units.
        /// </summary>
        /// <value>All measurement units.</value>
        public ObservableCollection<OptionItem<string>> AllMeasurementUnits { get; set; } = new ObservableCollection<OptionItem<string>>();

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "SystemPartManTagUnitDateVM" /> class.
        /// </summary>
        protected SystemPartManTagUnitDateVM()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemPartManTagUnitDateVM"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="certificate">The certificate.</param>
        /// <param name="proxy">The proxy.</param>
        /// <param name="navigation">The navigation.</param>
        /// <param name="language">The language.</param>
        /// <param name="screenName">Name of the screen.</param>
        /// <param name="dateTimeFormatProvider">The date time format provider.</param>
        /// <param name="mapper">The mapper.</param>
        /// <param name="certificateDataFactory">The certificate data factory.</param>
        /// <param name="parentVm">The parent vm.</param>
        public SystemPartManTagUnitDateVM(string name, IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
            // The setting is looked up by the screen name and the certificate's device model, so
            // the same screen can offer different unit lists per device model. CurrentCertificate
            // must already be set by the base constructor before this line runs.
            _genericSettings = PCCSettings.GetGenericSetting(name, SettingType.Screen, CurrentCertificate.Device.Model);

            // With no setting found, AllMeasurementUnits stays the empty collection created by its
            // initializer, so the unit list is empty rather than null.
            if (_genericSettings != null)
            {
                // Each label key is built from the upper-cased value; for example, a value of
                // "psi" looks up "Label_MeasurementUnits_PSI", so resource keys must be upper
                // case.
                AllMeasurementUnits = new ObservableCollection<OptionItem<string>>(
                _genericSettings.Values.Select(v => new OptionItem<string>(v, this, "Label_MeasurementUnits_" + v.ToUpperInvariant()) {}));
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        /// <summary>
        /// Initializes the view model.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The default unit is applied here, not in the constructor, after base initialization
            // has run; without settings no unit is preselected.
            if (_genericSettings == null) return;

            // A blank default leaves MeasurementUnits as it is rather than clearing it.
            if (!string.IsNullOrWhiteSpace(_genericSettings.Default))
            {
                // The match is an exact, case-sensitive string comparison; if the default is not
                // among the listed values, FirstOrDefault sets MeasurementUnits to null.
                MeasurementUnits = AllMeasurementUnits.FirstOrDefault(mt => mt.Value.ToString() == _genericSettings.Default);
            }
        }

        /// <summary>
        /// Converts this viewmodel to a model for caching purposes.
        /// </summary>
        /// <returns>SystemPartManTagUnitDate</returns>
        public override object ToModel()
        {
            // The factory creates the SystemPartManTagUnitDate instance that the mapper fills from
            // this view model.
            return _mapper.Map<SystemPartManTagUnitDateVM, PRIRONOR.Certificates.PCC.Models.SystemPart.SystemPartManTagUnitDate>(this, _certificateDataFactory.CreateSystemPartManTagUnitDate());
        }

        #endregion

        #region Properties

        /// <summary>
        /// Held after construction so InitializeViewModel can read the default unit; null when no
        /// setting exists for this screen and device model.
        /// </summary>
        private readonly GenericSettingValues _genericSettings;

        private string _Manufacturer;
        /// <summary>
        /// Gets or sets the manufacturer name of the instrument.
        /// </summary>
        public string Manufacturer
        {
            get { return _Manufacturer; }
            set { SetValue(ref _Manufacturer, value, () => this.Manufacturer); }
        }

        private string _Model;
        /// <summary>
        /// Gets or sets the model name of the instrument.
        /// </summary>
        public string Model
        {
            get { return _Model; }
            set { SetValue(ref _Model, value, () => this.Model); }
        }

        private string _PartNumber;
        /// <summary>
        /// Gets or sets the part number of the instrument.
        /// </summary>
        public string PartNumber
        {
            get { return _PartNumber; }
            set { SetValue(ref _PartNumber, value, () => this.PartNumber); }
        }

        private string _SerialNumber;
        /// <summary>
        /// Gets or sets the serial number of the instrument.
        /// </summary>
        public string SerialNumber
        {
            get { return _SerialNumber; }
            set { SetValue(ref _SerialNumber, value, () => this.SerialNumber); }
        }

        private string _Tag;
        /// <summary>
        /// Gets or sets the tag of the instrument.
        /// </summary>
        public string Tag
        {
            get { return _Tag; }
            set { SetValue(ref _Tag, value, () => this.Tag); }
        }

        private DateTime? _CalibrationDue;
        /// <summary>
        /// Gets or sets the date in which the instrument needs to be calibrated again
        /// </summary>
        public DateTime? CalibrationDue
        {
            get { return _CalibrationDue; }
            // Assigns and notifies directly instead of going through SetValue, so a notification
            // is raised on every assignment, including an unchanged date.
            set {
                _CalibrationDue = value;
                RaisePropertyChanged(() => this.CalibrationDue);
            }
        }

        /// <summary>
        /// Holds the selected entry from AllMeasurementUnits rather than a raw string; the
        /// selection is matched by reference among those option items.
        /// </summary>
        private OptionItem<string> _MeasurementUnits;
        /// <summary>
        /// Gets or sets the measurement units an instrument measures in.
        /// </summary>
        public OptionItem<string> MeasurementUnits
        {
            get { return _MeasurementUnits; }
            set { SetValue(ref _MeasurementUnits, value, () => this.MeasurementUnits); }
        }

        #endregion

    }
}
