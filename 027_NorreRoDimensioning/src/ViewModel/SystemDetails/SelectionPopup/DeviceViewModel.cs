/*
 * Wraps one device for the device selection popup. It exposes the device's fields and its
 * dimensioning configuration as display strings, tests the device against the popup's filter, and
 * holds a selection flag. Depending on how it was built, it converts the device into an additional
 * device, a dimensioning head or a specification. All factories go through one private
 * constructor. Passing a reference configuration turns on configuration validation, and that flag
 * decides which conversion is allowed and where the instrument type comes from. Calls back to the
 * popup (selection count, errors, messages, translations) are captured as delegates, and a mockup
 * gets no-op ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;

namespace NorreRo.Dimensioning.ViewModel.SystemDetails.SelectionPopup
{
    /// <summary>
    /// ViewModel for devices that are listed on device selection popup 
    /// </summary>
    public class DeviceViewModel : BaseValidatingViewModel
    {
        #region fields

        /// <summary>
        /// Null only for the mockup; every device-backed property falls back to an empty string in
        /// that case.
        /// </summary>
        private readonly Device device;

        /// <summary>
        /// Invoked on every set of Selected so the popup can recount its selected devices.
        /// </summary>
        private readonly Action deviceSelectionNotification;

        private readonly Specification specification;

        /// <summary>
        /// Kept as a delegate so each access reads the popup's current dictionary instead of a copy
        /// taken at construction.
        /// </summary>
        private readonly Func<TranslationDictionary> translations;

        /// <summary>
        /// Stays null when no parent was given (the mockup); InstrumentTypeTranslation avoids it
        /// there only because InstrumentType is empty without a device.
        /// </summary>
        private readonly TranslationDictionary typeTranslations;

        private readonly Action updateParentErrors;

        private readonly Action updateParentMessages;

        private bool selected;

        #endregion fields

        #region constructors

        /// <summary>
        /// Create additional device view model from device already listed on the parent popup
        /// </summary>
        /// <param name="parentViewModel">Device selection popup view model</param>
        /// <param name="device">Device to wrap</param>
        /// <param name="type">Additional device type</param>
        public static DeviceViewModel CreateAdditionalDeviceViewModel(DeviceSelectionPopupViewModel parentViewModel,
            Device device, AdditionalDeviceType type)
        {
            // No reference configuration is passed, so configuration validation is off and only
            // ToAdditionalDevice can succeed, using the given type.
            return new DeviceViewModel(parentViewModel, device, null, type);
        }

        /// <summary>
        /// Create additional specification device view model from device already listed on the parent popup
        /// </summary>
        /// <param name="parentViewModel">Device selection popup view model</param>
        /// <param name="device">Device to wrap</param>
        /// <param name="referenceConfiguration">Reference dimensioning configuration to validate</param>
        /// <param name="specification">Specification</param>
        public static DeviceViewModel CreateDeviceSpecificationViewModel(DeviceSelectionPopupViewModel parentViewModel,
            Device device, DimensioningConfiguration referenceConfiguration, Specification specification)
        {
            // The reference configuration puts the device in dimensioner mode, and the
            // specification is kept for ToSpecification.
            return new DeviceViewModel(parentViewModel, device, referenceConfiguration, specification: specification);
        }

        /// <summary>
        /// Create dimensioner device view model from device already listed on the parent popup
        /// </summary>
        /// <param name="parentViewModel">Device selection popup view model</param>
        /// <param name="device">Device to wrap</param>
        /// <param name="referenceConfiguration">Reference dimensioning configuration to validate</param>
        public static DeviceViewModel CreateDimensionerDeviceViewModel(DeviceSelectionPopupViewModel parentViewModel,
            Device device, DimensioningConfiguration referenceConfiguration)
        {
            // The reference configuration enables configuration validation and ToDimensioningHead;
            // with a null reference the device would fit neither conversion, because DeviceType is
            // also null.
            return new DeviceViewModel(parentViewModel, device, referenceConfiguration);
        }

        /// <summary>
        /// Has no device, no parent and no reference, so it matches every filter and reports no
        /// configuration.
        /// </summary>
        public static DeviceViewModel CreateModelMockup()
        {
            return new DeviceViewModel(isMockup: true);
        }

        #endregion constructors

        #region functions

        /// <summary>
        /// The wrapper has no child view models, so there are no child messages to collect.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Every non-blank filter field must be a case-insensitive prefix of the matching property,
        /// and blank fields are ignored. A null property counts as empty, so only a blank filter
        /// field matches it. For example, Model "ab" matches "ABC-100" but not "XAB". Instrument
        /// type is compared with the translated text shown to the user, not the raw type.
        /// </summary>
        public bool MatchesFilter(DeviceFilterViewModel filter)
        {
            if (filter == null || IsMockUp)
            {
                return true;
            }
            return
                (string.IsNullOrWhiteSpace(filter.SerialNumber)
                    || (SerialNumber ?? string.Empty).StartsWith(filter.SerialNumber,
                        StringComparison.InvariantCultureIgnoreCase))
                    && (string.IsNullOrWhiteSpace(filter.Model)
                        || (Model ?? string.Empty).StartsWith(filter.Model, StringComparison.InvariantCultureIgnoreCase))
                    && (string.IsNullOrWhiteSpace(filter.CustomerLocationNumber)
                        || (CustomerLocationNumber ?? string.Empty).StartsWith(filter.CustomerLocationNumber,
                            StringComparison.InvariantCultureIgnoreCase))
                    && (string.IsNullOrWhiteSpace(filter.CustomerName)
                        || (CustomerName ?? string.Empty).StartsWith(filter.CustomerName,
                            StringComparison.InvariantCultureIgnoreCase))
                    && (string.IsNullOrWhiteSpace(filter.InstrumentType)
                        || (InstrumentTypeTranslation ?? string.Empty).StartsWith(filter.InstrumentType,
                            StringComparison.InvariantCultureIgnoreCase))
                    && (string.IsNullOrWhiteSpace(filter.AssetNumber)
                        || (AssetNumber ?? string.Empty).StartsWith(filter.AssetNumber,
                            StringComparison.InvariantCultureIgnoreCase))
                    && (string.IsNullOrWhiteSpace(filter.Building)
                        || (Building ?? string.Empty).StartsWith(filter.Building,
                            StringComparison.InvariantCultureIgnoreCase))
                    && (string.IsNullOrWhiteSpace(filter.Floor)
                        || (Floor ?? string.Empty).StartsWith(filter.Floor, StringComparison.InvariantCultureIgnoreCase))
                    && (string.IsNullOrWhiteSpace(filter.Room)
                        || (Room ?? string.Empty).StartsWith(filter.Room, StringComparison.InvariantCultureIgnoreCase))
                    && (string.IsNullOrWhiteSpace(filter.SystemName)
                        || (SystemName ?? string.Empty).StartsWith(filter.SystemName,
                            StringComparison.InvariantCultureIgnoreCase));
        }

        public AdditionalDevice ToAdditionalDevice()
        {
            // Rejects dimensioner-mode devices and wrappers with no type; the mockup fails here
            // because its DeviceType is null, before device is read.
            if (ShowDeviceConfiguration || !DeviceType.HasValue)
            {
                throw new InvalidOperationException("For dimensioning devices use ToDimensioningHead method");
            }
            // Id and manufacturer come straight from the wrapped device; the other values come
            // through the view-model properties.
            return AdditionalDevice.CreateNewDevice(device.Id, SerialNumber, device.Manufacturer, Model,
                device.AssetNumber, DeviceType.Value);
        }

        public DimensioningHead ToDimensioningHead()
        {
            // Only wrappers built with a reference configuration pass; this includes the mockup's
            // rejection.
            if (!ShowDeviceConfiguration)
            {
                throw new InvalidOperationException("For devices other than dimensioning use ToAdditionalDevice method");
            }
            return DimensioningHead.CreateDimensioningHead(device);
        }

        public Specification ToSpecification()
        {
            // Only the specification factory sets this field, and it leaves it unset when built as
            // a mockup.
            if (specification == null)
            {
                throw new InvalidOperationException("Device does not have any specification");
            }
            return specification;
        }

        public override void UpdateParentErrors()
        {
            // Forwards to the popup, or does nothing for the mockup.
            updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            updateParentMessages();
        }

        #endregion functions

        #region properties

        public string AssetNumber
        {
            get
            {
                if (device != null)
                {
                    return device.AssetNumber;
                }
                return string.Empty;
            }
        }

        public string Building
        {
            get
            {
                if (device != null)
                {
                    return device.Building;
                }
                return string.Empty;
            }
        }

        public string ConveyorSpeedUnitOfMeasure
        {
            get
            {
                // Same guard as MaxConveyorSpeed, so the speed and its unit show "NA" together.
                if (DeviceDimensioningConfiguration != null && !DeviceDimensioningConfiguration.IsEmpty &&
                    DeviceDimensioningConfiguration.MaxConveyorSpeed.HasValue)
                {
                    return DeviceDimensioningConfiguration.ConveyorSpeedUnitOfMeasure;
                }
                return Translations["NA"];
            }
        }

        public string CustomerLocationNumber
        {
            get
            {
                // Yields null when the device has no customer, unlike the empty string returned
                // when there is no device.
                if (device != null)
                {
                    return device.Customer?.LocationNumber;
                }
                return string.Empty;
            }
        }

        public string CustomerName
        {
            get
            {
                if (device != null)
                {
                    return device.Customer?.Name;
                }
                return string.Empty;
            }
        }

        public DimensioningConfiguration DeviceDimensioningConfiguration
        {
            get;
            private set;
        }

        public AdditionalDeviceType? DeviceType
        {
            get;
            private set;
        }

        public string Floor
        {
            get
            {
                if (device != null)
                {
                    return device.Floor;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Three cases: no device gives empty. In dimensioner mode it gives the configured
        /// dimensioner type, or empty when the configuration is empty. Otherwise it gives the
        /// device's model type.
        /// </summary>
        public string InstrumentType
        {
            get
            {
                if (device == null)
                {
                    return string.Empty;
                }
                if (ShowDeviceConfiguration && (DeviceDimensioningConfiguration == null
                                                || DeviceDimensioningConfiguration.IsEmpty))
                {
                    return string.Empty;
                }
                if (!ShowDeviceConfiguration)
                {
                    return device.ModelType;
                }
                return DeviceDimensioningConfiguration.DimensionerType;
            }
        }

        public string InstrumentTypeTranslation
        {
            get
            {
                // A blank type shows "NA". With type translations loaded, the key is the type
                // without spaces ("Type A" becomes "TypeA"). With an empty dictionary, the raw
                // type is shown.
                if (string.IsNullOrWhiteSpace(InstrumentType))
                {
                    return Translations["NA"];
                }
                if (typeTranslations.Any())
                {
                    return typeTranslations[InstrumentType.Replace(" ", "")];
                }
                return InstrumentType;
            }
        }

        public bool IsMockUp
        {
            get;
            private set;
        }

        public string MaxConveyorSpeed
        {
            get
            {
                if (DeviceDimensioningConfiguration != null && !DeviceDimensioningConfiguration.IsEmpty &&
                    DeviceDimensioningConfiguration.MaxConveyorSpeed.HasValue)
                {
                    // ToString uses the current culture's number format.
                    return DeviceDimensioningConfiguration.MaxConveyorSpeed.Value.ToString();
                }
                return Translations["NA"];
            }
        }

        public string MaxObjectDimensions
        {
            get
            {
                if (DeviceDimensioningConfiguration != null && !DeviceDimensioningConfiguration.IsEmpty)
                {
                    // With L/W/H translated as themselves and a maximum size of 100, 50 and 30,
                    // this gives "L 100; W 50; H 30".
                    return string.Format("{0} {1}; {2} {3}; {4} {5}",
                        Translations["L"], DeviceDimensioningConfiguration.MaxObjectSize.Length,
                        Translations["W"], DeviceDimensioningConfiguration.MaxObjectSize.Width,
                        Translations["H"], DeviceDimensioningConfiguration.MaxObjectSize.Height);
                }
                return Translations["NA"];
            }
        }

        public string MinObjectDimensions
        {
            get
            {
                if (DeviceDimensioningConfiguration != null && !DeviceDimensioningConfiguration.IsEmpty)
                {
                    return string.Format("{0} {1}; {2} {3}; {4} {5}",
                        Translations["L"], DeviceDimensioningConfiguration.MinObjectSize.Length,
                        Translations["W"], DeviceDimensioningConfiguration.MinObjectSize.Width,
                        Translations["H"], DeviceDimensioningConfiguration.MinObjectSize.Height);
                }
                return Translations["NA"];
            }
        }

        public string Model
        {
            get
            {
                if (device != null)
                {
                    return device.ModelName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Set once in the constructor. It is true exactly when a reference configuration was
        /// supplied, which the mockup never has.
        /// </summary>
        public bool PerformConfigurationValidation
        {
            get;
            private set;
        }

        public string Readability
        {
            get
            {
                if (DeviceDimensioningConfiguration != null && !DeviceDimensioningConfiguration.IsEmpty)
                {
                    return string.Format("{0} {1}; {2} {3}; {4} {5}",
                        Translations["L"], DeviceDimensioningConfiguration.Readability.Length,
                        Translations["W"], DeviceDimensioningConfiguration.Readability.Width,
                        Translations["H"], DeviceDimensioningConfiguration.Readability.Height);
                }
                return Translations["NA"];
            }
        }

        /// <summary>
        /// Null for additional devices and the mockup; the validator reads it only when
        /// PerformConfigurationValidation is true.
        /// </summary>
        public DimensioningConfiguration ReferenceConfiguration
        {
            get;
            private set;
        }

        public string Room
        {
            get
            {
                if (device != null)
                {
                    return device.Room;
                }
                return string.Empty;
            }
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                // The field is set before the change event and the popup callback, so the popup's
                // recount sees the new value. There is no equality check, so setting the same
                // value still notifies.
                selected = value;
                RaisePropertyChanged("Selected");
                deviceSelectionNotification();
            }
        }

        public string SerialNumber
        {
            get
            {
                if (device != null)
                {
                    return device.SerialNumber;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Alias of PerformConfigurationValidation, used to switch between dimensioner and
        /// additional-device behaviour.
        /// </summary>
        public bool ShowDeviceConfiguration
        {
            get
            {
                return PerformConfigurationValidation;
            }
        }

        public string SystemName
        {
            get
            {
                if (device != null)
                {
                    return device.SystemName;
                }
                return string.Empty;
            }
        }

        public TranslationDictionary Translations
        {
            get
            {
                // Evaluated on every access, so the popup's translations must be available
                // whenever a display property is read.
                return translations();
            }
        }

        public string UnitOfMeasure
        {
            get
            {
                if (DeviceDimensioningConfiguration != null && !DeviceDimensioningConfiguration.IsEmpty)
                {
                    return DeviceDimensioningConfiguration.UnitOfMeasure;
                }
                return Translations["NA"];
            }
        }

        #endregion properties

        #region constructors

        /// <summary>
        /// Shared by all factories. A non-mockup instance needs a non-null parent, because its
        /// delegates call the parent when first used.
        /// </summary>
        private DeviceViewModel(DeviceSelectionPopupViewModel parentViewModel = null, Device device = null,
            DimensioningConfiguration referenceConfiguration = null, AdditionalDeviceType? type = null,
            Specification specification = null, bool isMockup = false)
        {
            this.device = device;
            // A device without a configuration (or no device, as for the mockup) gets an empty one,
            // so the config-dependent properties show "NA" and the validator's IsEmpty checks hold.
            DeviceDimensioningConfiguration = DimensioningConfiguration.CreateConfiguration(device?.DimensioningConfiguration);
            DeviceType = type;
            IsMockUp = isMockup;
            // The mockup gets no-op delegates so Selected and the update methods work without a
            // popup; its reference configuration and specification are never stored.
            if (isMockup)
            {
                deviceSelectionNotification = () => { };
                translations = () => new TranslationDictionary();
                updateParentErrors = () => { };
                updateParentMessages = () => { };
            }
            else
            {
                // These closures capture the parent, so selection changes and error and message
                // updates always reach the popup that created the wrapper.
                deviceSelectionNotification = () => { parentViewModel.SelectedNumberOfDevicesChanged(); };
                translations = () => parentViewModel.Translations;
                ReferenceConfiguration = referenceConfiguration;
                this.specification = specification;
                updateParentErrors = () => { parentViewModel.UpdateSelectionErrors(); };
                updateParentMessages = () => { parentViewModel.UpdateSelectionMessages(); };
            }
            if (parentViewModel != null)
            {
                // The popup's type translations (dimensioner or model types), loaded before its
                // devices; type names are looked up with spaces removed.
                typeTranslations = parentViewModel.TypeTranslations;
            }
            // Computed from the parameter regardless of the mockup branch; the mockup passes none,
            // so it stays false.
            PerformConfigurationValidation = referenceConfiguration != null;
        }

        #endregion constructors
    }
}
