/*
 * Backs the customer screen of a PPM certificate, holding the editable customer and order fields
 * plus maintenance-type and calibration-type choices. The constructor reads per-model screen
 * settings for both choice lists and hooks specification verification onto forward navigation.
 * InitializeViewModel builds the option lists, copies the certificate's customer onto this object,
 * reapplies setting defaults, reconciles the order number, overlays specification customer data,
 * decides whether the model is valid and assigns a certificate id when none exists. Save writes
 * the fields back to the certificate and snapshots a clone that HaveChangesBeenMade later compares
 * against.
 */
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Specification;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Factories;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.PPM.ViewModels.Customer
{
    public class CustomerVM : BaseVM<IPPMCertificate>
    {
        private readonly ITypeMapper _mapper;
        private readonly IScreenChildFactory _screenChildFactory;
        private readonly NorreRo.Core.Common.ICertificateCounterAccess _certificateCounterAccess;
        private readonly IDsmUtilitiesWrapper _dsmUtilities;
        /// <summary>
        /// Null when no setting exists for the device model; every use checks for null, and a null
        /// setting means no maintenance list, no default and an enabled selector.
        /// </summary>
        private readonly GenericSettingValues _maintenanceTypeSettingInfo;
        private readonly GenericSettingValues _calibrationTypesSetting;

        /// <summary>
        /// Assigns none of the dependencies, so an instance built this way has null mapper,
        /// factory, counter and settings fields.
        /// </summary>
        protected CustomerVM() {}
        public CustomerVM(IPPMCertificate certificate,
                          IProxy proxy,
                          ICertificateNavigation navigation,
                          PRIRONOR.Certificates.Common.Utils.ILanguageInstance language,
                          string screenName,
                          IDateTimeFormatProvider dateTimeFormatProvider,
                          ITypeMapper mapper,
                          IScreenChildFactory screenChildFactory,
                          NorreRo.Core.Common.ICertificateCounterAccess certificateCounterAccess,
                          IDsmUtilitiesWrapper dsmUtilities)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            _mapper = mapper;
            _screenChildFactory = screenChildFactory;
            _certificateCounterAccess = certificateCounterAccess;
            _dsmUtilities = dsmUtilities;

            // CurrentCertificate is set by the base constructor, so the per-model lookups depend
            // on that call running first.
            _maintenanceTypeSettingInfo = PPMSettings.GetGenericSetting(SettingName.MaintenanceType, SettingType.Screen, CurrentCertificate.Device.Model);
            _calibrationTypesSetting = PPMSettings.GetGenericSetting(SettingName.CalibrationType, SettingType.Screen, CurrentCertificate.Device.Model);

            // Each move to the next screen has the specification check the values currently held
            // by this view model.
            OnMovingNext += () => { CurrentCertificate.Specification.VerifyChanges(this); };

            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        private void InitializeOptions()
        {
            InitializeMaintenanceTypesOptions();
            InitializeCalibrationTypesOptions();
        }

        private void InitializeMaintenanceTypesOptions()
        {
            if (_maintenanceTypeSettingInfo == null)
                return;

            // The option list is rebuilt from the configured value names in their configured
            // order.
            MaintenanceTypes = CreateOptionList<MaintenanceType>(_maintenanceTypeSettingInfo);

            if (!string.IsNullOrWhiteSpace(_maintenanceTypeSettingInfo.Default))
                MaintenanceType = MaintenanceTypes.FirstOrDefault(mt => mt.Value.ToString() == _maintenanceTypeSettingInfo.Default);
        }

        private void InitializeCalibrationTypesOptions()
        {
            if (_calibrationTypesSetting == null)
                return;

            CalibrationTypes = CreateOptionList<CalibrationType>(_calibrationTypesSetting);

            if (!string.IsNullOrWhiteSpace(_calibrationTypesSetting.Default))
                CalibrationType = CalibrationTypes.FirstOrDefault(ct => ct.Value.ToString() == _calibrationTypesSetting.Default);
        }

        private ObservableCollection<OptionItem<T>> CreateOptionList<T>(GenericSettingValues genericSettingValues, string labelGroup = null)
        {
            var enumType = typeof(T);
            // Each value string must name a member of T, because Enum.Parse throws on an unknown
            // name. The label key uses labelGroup or the enum type name plus the upper-cased
            // value, so value "abc" of MaintenanceType gives "Label_MaintenanceType_ABC".
            return new ObservableCollection<OptionItem<T>>(genericSettingValues.Values.Select(v => new OptionItem<T>((T)Enum.Parse(enumType, v), this.Translations, $"Label_{labelGroup ?? enumType.Name}_{v.ToUpperInvariant()}")));
        }

        public override bool HaveChangesBeenMade<T>(T copy)
        {
            // A copy that is not a CustomerVM returns false even when the base comparison found
            // changes; otherwise the two selections are compared by reference on top of the base
            // result.
            var changesWereMade = base.HaveChangesBeenMade(copy);
            var customerCopy = copy as CustomerVM;
            if (customerCopy == null)
                return false;
            changesWereMade |= (MaintenanceType != customerCopy.MaintenanceType);
            changesWereMade |= (CalibrationType != customerCopy.CalibrationType);

            return changesWereMade;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // The option collections are built before mapping so the default selections below can
            // search them.
            InitializeOptions();

            // Customer values from the certificate are mapped first, so the default selections
            // below replace whatever the mapping put into the two type properties.
            _mapper.Map(CurrentCertificate.Customer, this);

            //defaults after value is mapped
            if (!string.IsNullOrWhiteSpace(_maintenanceTypeSettingInfo?.Default))
                MaintenanceType = MaintenanceTypes.FirstOrDefault(mt => mt.Value.ToString() == _maintenanceTypeSettingInfo.Default);

            if (!string.IsNullOrWhiteSpace(_calibrationTypesSetting?.Default))
                CalibrationType = CalibrationTypes.FirstOrDefault(mt => mt.Value.ToString() == _calibrationTypesSetting.Default);


            //service order number should be the same - we try to save that both at certificate and customer level, in case customer data is used
            ServiceOrderNumber = string.IsNullOrEmpty(CurrentCertificate.Customer.OrderNumber) ? CurrentCertificate.ServiceOrderNumber : CurrentCertificate.Customer.OrderNumber;

            // This overlay runs after the customer mapping, the defaults and the order-number
            // choice, so any property it maps takes precedence over all of them.
            if (CurrentCertificate.Specification.ShouldUse)
            {
                if (CurrentCertificate.Specification?.CustomerData != null)
                    _mapper.Map(CurrentCertificate.Specification?.CustomerData, this);    //overwrite certain customer info with info from PM data
            }

            // All three conditions must hold: some allowable model matches the device model, its
            // model type is enabled and its manufacturer is enabled. The setter then refreshes
            // both enable flags.
            IsModelValid = CurrentCertificate.CertificateSettings.SpecificCertificateAllowableModels.Any(x => x.IsModelNameMatch(CurrentCertificate.Device.Model))
                                && PPMSettings.IsModelTypeEnabled(CurrentCertificate.Device.ModelType)
                                && PPMSettings.IsManufacturerEnabled(CurrentCertificate.Device.Manufacturer);

            // An existing id is kept, so reinitializing a saved certificate neither changes its id
            // nor consumes a counter value.
            if (CurrentCertificate.CertificateId != null)
                return;


            var dsmUserName = _dsmUtilities.GetDsmUserName();
            var index = _certificateCounterAccess.GetCertificateCounter();
            // The counter is padded to at least three digits and the date is six digits of month,
            // day and two-digit year; a counter of 7 renders as "007", while 1234 stays "1234".
            CurrentCertificate.CertificateId = String.Format("{0}-{1:000}-{2}-{3}", dsmUserName, index, DateTime.Now.ToString("MMddyy"), CurrentCertificate.Code);

            // Incremented only after the id is built, so the next new certificate receives the
            // following index.
            _certificateCounterAccess.IncrementCertificateCounter();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // The customer screen contributes no child messages.
            return Enumerable.Empty<Message>();
        }

        protected override void Save()
        {
            // The base save runs first, and then the certificate records the customer step as the
            // current option with no options performed yet.
            base.Save();
            CurrentCertificate.OptionsPerformed = UniqueOption.None;
            CurrentCertificate.CurrentOption = Options.Customer;
            _mapper.Map(this, CurrentCertificate.Customer);
            // The shown order number becomes both the customer's and the certificate's order
            // number, keeping the two levels equal.
            CurrentCertificate.ServiceOrderNumber = CurrentCertificate.Customer.OrderNumber = ServiceOrderNumber;
            // The snapshot is taken after all values are written, so later change checks compare
            // against what was just saved.
            PreviousCopy = (CustomerVM)Clone();
        }

        /// <summary>
        /// Every simple property below ignores a set to an equal value and otherwise notifies under
        /// its own name.
        /// </summary>
        public string CustomerName { get { return _customerName; } set { if (_customerName == value) return; _customerName = value; RaisePropertyChanged("CustomerName"); } }
        public string Address1 { get { return _address1; } set { if (_address1 == value) return; _address1 = value; RaisePropertyChanged("Address1"); } }
        public string Address2 { get { return _address2; } set { if (_address2 == value) return; _address2 = value; RaisePropertyChanged("Address2"); } }
        public string Address3 { get { return _address3; } set { if (_address3 == value) return; _address3 = value; RaisePropertyChanged("Address3"); } }
        public string Address4 { get { return _address4; } set { if (_address4 == value) return; _address4 = value; RaisePropertyChanged("Address4"); } }
        public string City { get { return _city; } set { if (_city == value) return; _city = value; RaisePropertyChanged("City"); } }
        public string State { get { return _state; } set { if (_state == value) return; _state = value; RaisePropertyChanged("State"); } }
        public string PostalCode { get { return _postalCode; } set { if (_postalCode == value) return; _postalCode = value; RaisePropertyChanged("PostalCode"); } }
        public string CustomerContactName { get { return _customerContactName; } set { if (_customerContactName == value) return; _customerContactName = value; RaisePropertyChanged("CustomerContactName"); } }
        public string CustomerTitle { get { return _customerTitle; } set { if (_customerTitle == value) return; _customerTitle = value; RaisePropertyChanged("CustomerTitle"); } }
        public string CustomerPhone { get { return _customerPhone; } set { if (_customerPhone == value) return; _customerPhone = value; RaisePropertyChanged("CustomerPhone"); } }
        public string CustomerEmail { get { return _customerEmail; } set { if (_customerEmail == value) return; _customerEmail = value; RaisePropertyChanged("CustomerEmail"); } }
        public string ServiceOrderNumber { get { return _serviceOrderNumber; } set { if (_serviceOrderNumber == value) return; _serviceOrderNumber = value; RaisePropertyChanged("ServiceOrderNumber"); } }
        public string Procedure { get { return _procedure; } set { if (_procedure == value) return; _procedure = value; RaisePropertyChanged("Procedure"); } }

        /// <summary>
        /// Also raises IsMaintenanceTypeEnabled, which depends on this value.
        /// IsCalibrationTypeEnabled depends on it too and is raised here as well.
        /// </summary>
        public bool IsModelValid { get { return _isModelValid; } set { if (_isModelValid == value) return; _isModelValid = value; RaisePropertyChanged("IsModelValid"); RaisePropertyChanged("IsMaintenanceTypeEnabled"); RaisePropertyChanged("IsCalibrationTypeEnabled"); } }

        public bool IsMaintenanceTypeEnabled {
            // Disabled whenever the model is invalid; a valid model enables the selector unless
            // the setting is read-only, and a missing setting counts as not read-only.
            get { return IsModelValid ? !(_maintenanceTypeSettingInfo?.ReadOnly ?? false) : false; }
        }

        public OptionItem<MaintenanceType> MaintenanceType { get { return _maintenanceType; } set { if (_maintenanceType == value) return; _maintenanceType = value; RaisePropertyChanged("MaintenanceType"); } }
        /// <summary>
        /// Assigned only by initialization, which replaces the whole collection rather than editing
        /// it.
        /// </summary>
        public ObservableCollection<OptionItem<MaintenanceType>> MaintenanceTypes { get { return _maintenanceTypes; } private set { if (_maintenanceTypes == value) return; _maintenanceTypes = value; RaisePropertyChanged("MaintenanceTypes"); } }

        public bool IsCalibrationTypeEnabled
        {
            // Same rule as the maintenance selector, using the calibration setting's read-only
            // flag.
            get { return IsModelValid ? !(_calibrationTypesSetting?.ReadOnly ?? false) : false; }
        }

        /// <summary>
        /// Shown only when a calibration setting exists and lists at least one value; a null
        /// setting or null value list hides it.
        /// </summary>
        public bool IsCalibrationTypeVisible { get { return _calibrationTypesSetting?.Values?.Any() ?? false; } }

        public OptionItem<CalibrationType> CalibrationType { get { return _calibrationType; } set { if (_calibrationType == value) return; _calibrationType = value; RaisePropertyChanged("CalibrationType"); } }
        public ObservableCollection<OptionItem<CalibrationType>> CalibrationTypes { get { return _calibrationTypes; } private set { if (_calibrationTypes == value) return; _calibrationTypes = value; RaisePropertyChanged("CalibrationTypes"); } }

        private string _customerName;
        private string _address1;
        private string _address2;
        private string _address3;
        private string _address4;
        private string _city;
        private string _state;
        private string _postalCode;
        private string _customerContactName;
        private string _customerTitle;
        private string _customerPhone;
        private string _customerEmail;
        private string _serviceOrderNumber;
        private string _procedure;
        /// <summary>
        /// Starts false, so both type selectors stay disabled until InitializeViewModel evaluates
        /// the model.
        /// </summary>
        private bool _isModelValid;

        private OptionItem<MaintenanceType> _maintenanceType;
        private ObservableCollection<OptionItem<MaintenanceType>> _maintenanceTypes;
        private OptionItem<CalibrationType> _calibrationType;
        private ObservableCollection<OptionItem<CalibrationType>> _calibrationTypes;
    }
}
