/*
 * Builds every view model for the certificate screens. CreateScreen maps a screen name, ignoring
 * case, to a top-level view model. For the system definition and calibration screens, the
 * certificate's device model string picks a model-specific variant, and calibration screens fall
 * back to a skip screen for models with no entry. The child methods build system parts, options
 * and calibration info entries. Each first looks for a matching entry in PPMSettings for the
 * setting name, the device model and the customer maintenance type, and otherwise builds one from
 * the model object. The same injected services go to every view model created, and each screen
 * gets this factory so it can create its own children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Customer;
using NorreRo.PPM.ViewModels.Final;
using NorreRo.PPM.ViewModels.SystemDefinition;
using NorreRo.PPM.ViewModels.SystemDefinition.SystemParts;
using NorreRo.PPM.ViewModels.TasksPerformed;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoTransmitterUnderTest;
using OptionInfo = PRIRONOR.Certificates.PPM.Models.OptionInfo;

namespace NorreRo.PPM.ViewModels.Factories
{
    /// <summary>
    /// One instance serves as both the screen factory and the child factory. Each screen is built
    /// with `this`, so its children are created with the same certificate and services as the
    /// screen itself.
    /// </summary>
    public class ScreenFactory : IScreenFactory, IScreenChildFactory
    {
        /// <summary>
        /// The constructor stores these references once and never replaces them. Most are passed
        /// unchanged to each view model. _certificate is also read directly, through Device.Model,
        /// to choose model-specific screens.
        /// </summary>
        private readonly IPPMCertificate _certificate;
        private readonly IProxy _proxy;
        private readonly ICertificateNavigation _navigation;
        private readonly ILanguageInstance _language;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        /// <summary>
        /// Only CustomerVM receives this and _dsmUtilities; no other screen or child view model
        /// built here is given either of them.
        /// </summary>
        private readonly ICertificateCounterAccess _certificateCounterAccess;
        private readonly IDsmUtilitiesWrapper _dsmUtilities;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// No argument is null-checked here. A null is stored as is and then handed to every view
        /// model that takes that service.
        /// </summary>
        public ScreenFactory(IPPMCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ICertificateCounterAccess certificateCounterAccess,
            IDsmUtilitiesWrapper dsmUtilities,
            ICertificateDataFactory certificateDataFactory,
            ITypeMapper mapper)
        {
            _certificate = certificate;
            _proxy = proxy;
            _navigation = navigation;
            _language = language;
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _certificateCounterAccess = certificateCounterAccess;
            _dsmUtilities = dsmUtilities;
            _certificateDataFactory = certificateDataFactory;
            _mapper = mapper;
        }

        /// <summary>
        /// Entry point for top-level screens. A null screenInfo throws ArgumentNullException, and a
        /// null Name throws NullReferenceException from ToUpperInvariant. An unrecognised name
        /// throws ArgumentOutOfRangeException. Unlike the calibration methods, this method has no
        /// fallback screen.
        /// </summary>
        public MiraCalBaseViewModel CreateScreen(Screen screenInfo)
        {
            if (screenInfo == null)
                throw new ArgumentNullException(nameof(screenInfo));

            // The switch compares the invariant upper-cased name, so "Customer", "customer" and
            // "CUSTOMER" all reach the same case. Each constructor still receives screenInfo.Name
            // as written, not the upper-cased copy.
            switch (screenInfo.Name.ToUpperInvariant())
            {
                case "CUSTOMER":
                    // CustomerVM has its own argument order: this factory comes before the counter
                    // access and DSM utilities wrapper. It also receives no certificate data
                    // factory, unlike most of the other screens.
                    return new CustomerVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        this,
                        _certificateCounterAccess,
                        _dsmUtilities);
                // The instrument type screen does not depend on the device model. Every model gets
                // the same view model.
                case "SYSTEMDEFINITIONINSTRUMENTTYPE":
                    return new SystemDefinitionInstrumentTypeVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                // This screen is a single view model type whose annotation flags depend on the
                // device model.
                case "SYSTEMDEFINITIONINFORMATION":
                    return CreateSystemDefinitionInformation(screenInfo);
                case "TASKSPERFORMED":
                    return new TasksPerformedVM(_certificate,
                                                _proxy,
                                                _navigation,
                                                _language,
                                                screenInfo.Name,
                                                _dateTimeFormatProvider,
                                                _mapper,
                                                _certificateDataFactory,
                                                this);
                // The three calibration screens are resolved from the device model, not from the
                // screen name alone. Any model without a dedicated view model gets
                // CalibrationSkipVM instead of an exception.
                case "CALIBRATION":
                    return CreateCalibrationScreen(screenInfo);
                case "CALIBRATIONFLOWMETER":
                    return CreateCalibrationFlowMeterScreen(screenInfo);
                case "CALIBRATIONCONDUCTIVITY":
                    return CreateCalibrationConductivityScreen(screenInfo);
                case "FINAL":
                    // FinalVM is built without the certificate data factory. It is the only screen
                    // here that receives neither that factory nor the counter access.
                    return new FinalVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        this);
                default:
                    // The parameter name is passed as the literal text "screenInfo.Name", so the
                    // exception points at the name property rather than the whole argument.
                    throw new ArgumentOutOfRangeException("screenInfo.Name");
            }
        }

        /// <summary>
        /// Always returns SystemDefinitionInformationVM; only the two annotation flags differ, and
        /// exactly one of them is true. For "4000TOCe" or "6000TOCi", in any letter case,
        /// ShowAnnotation is false and ShowAnnotationOther is true. Every other model, including
        /// "4000TOC" and "5000TOCi", gets the reverse. For example, a device model of "6000TOCi"
        /// becomes "6000TOCI", matches the second test and shows the other annotation.
        /// </summary>
        private MiraCalBaseViewModel CreateSystemDefinitionInformation(Screen screenInfo)
        {
            if (screenInfo == null)
                throw new ArgumentNullException(nameof(screenInfo));

            // Upper-casing lets a model stored as "4000TOCe" match the upper-case literal below. A
            // null Device or Model throws NullReferenceException here, not ArgumentNullException.
            var model = _certificate.Device.Model.ToUpperInvariant();
            // ReSharper disable StringLiteralTypo
            return model == "4000TOCE" || model == "6000TOCI"
                    ? new SystemDefinitionInformationVM(_certificate,
                                                                    _proxy,
                                                                    _navigation,
                                                                    _language,
                                                                    screenInfo.Name,
                                                                    _dateTimeFormatProvider,
                                                                    _mapper,
                                                                    _certificateDataFactory,
                                                                    this)
                    {
                        ShowAnnotation = false,
                        ShowAnnotationOther = true
                    }
                    : new SystemDefinitionInformationVM(_certificate,
                                                                   _proxy,
                                                                   _navigation,
                                                                   _language,
                                                                   screenInfo.Name,
                                                                   _dateTimeFormatProvider,
                                                                   _mapper,
                                                                   _certificateDataFactory,
                                                                   this)
                    {
                        ShowAnnotation = true,
                        ShowAnnotationOther = false
                    };
            // ReSharper enable StringLiteralTypo
        }

        /// <summary>
        /// Picks the main calibration screen by device model. Two models share one view model, one
        /// model has its own, six TOC models share a basic one, and everything else is skipped.
        /// Adding a model that needs a real calibration screen means adding a case here. Without
        /// one it silently gets the skip screen.
        /// </summary>
        private MiraCalBaseViewModel CreateCalibrationScreen(Screen screenInfo)
        {
            if (screenInfo == null)
                throw new ArgumentNullException(nameof(screenInfo));

            switch (_certificate.Device.Model.ToUpperInvariant())
            {
                // Both model strings produce the same Calibration_2300NAVM, so the view model
                // itself must handle either model.
                case "2300NA":
                case "2301NA":
                    return new Calibration_2300NAVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "2800SI":
                    return new Calibration_2800SIVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "3000CS":
                    return new Calibration_3000CSVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                // "HOUSING" is listed explicitly but produces the same CalibrationSkipVM as the
                // default branch below.
                case "HOUSING":
                    return new CalibrationSkipVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                // In this screen 4000TOCe is the only TOC model with a dedicated calibration view
                // model. Plain "4000TOC" falls into the shared basic group below.
                case "4000TOCE":
                    return new Calibration_4000TOCeVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                // Six model strings share Calibration_TOC_BasicVM, including "6000TOCI", which
                // gets its own view model in the flow meter and conductivity screens.
                case "450TOC":
                case "4000TOC":
                case "5000TOC":
                case "5000TOCE":
                case "5000TOCI":
                case "6000TOCI":
                    return new Calibration_TOC_BasicVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                // Any other model, including an unknown or empty string, gets the skip screen.
                // Calibration screen creation therefore never throws for an unrecognised device,
                // only for a null screenInfo, Device or Model.
                default:
                    return new CalibrationSkipVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
            }
        }

        /// <summary>
        /// The flow meter screen follows the opposite pattern to CreateCalibrationScreen. The
        /// non-TOC models are skipped, and each of the seven TOC models gets its own view model. A
        /// new TOC model added to CreateCalibrationScreen also needs a case here, or it gets a skip
        /// screen for flow meter calibration.
        /// </summary>
        private MiraCalBaseViewModel CreateCalibrationFlowMeterScreen(Screen screenInfo)
        {
            if (screenInfo == null)
                throw new ArgumentNullException(nameof(screenInfo));

            switch (_certificate.Device.Model.ToUpperInvariant())
            {
                // These five models produce the same CalibrationSkipVM as the default branch.
                case "2300NA":
                case "2301NA":
                case "2800SI":
                case "3000CS":
                case "HOUSING":
                    return new CalibrationSkipVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                // From here on each TOC model maps one-to-one to its own flow meter view model.
                // For example, "5000TOCi" upper-cases to "5000TOCI" and gets
                // CalibrationFlowMeter_5000TOCiVM, not the "5000TOCE" one.
                case "450TOC":
                    return new CalibrationFlowMeter_450TOCVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "4000TOC":
                    return new CalibrationFlowMeter_4000TOCVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "4000TOCE":
                    return new CalibrationFlowMeter_4000TOCeVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "5000TOC":
                    return new CalibrationFlowMeter_5000TOCVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "5000TOCE":
                    return new CalibrationFlowMeter_5000TOCeVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "5000TOCI":
                    return new CalibrationFlowMeter_5000TOCiVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "6000TOCI":
                    return new CalibrationFlowMeter_6000TOCiVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                // An unknown model gets the skip screen rather than an exception, as in the other
                // calibration methods.
                default:
                    return new CalibrationSkipVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
            }
        }

        /// <summary>
        /// The conductivity screen mirrors CreateCalibrationFlowMeterScreen case for case. The same
        /// five non-TOC models are skipped, and each TOC model gets a dedicated conductivity view
        /// model. The two switches should be changed together to keep the flow meter and
        /// conductivity steps consistent for a model.
        /// </summary>
        private MiraCalBaseViewModel CreateCalibrationConductivityScreen(Screen screenInfo)
        {
            if (screenInfo == null)
                throw new ArgumentNullException(nameof(screenInfo));

            switch (_certificate.Device.Model.ToUpperInvariant())
            {
                // These five models produce the same CalibrationSkipVM as the default branch.
                case "2300NA":
                case "2301NA":
                case "2800SI":
                case "3000CS":
                case "HOUSING":
                    return new CalibrationSkipVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "450TOC":
                    return new CalibrationConductivity_450TOCVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "4000TOC":
                    return new CalibrationConductivity_4000TOCVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "4000TOCE":
                    return new CalibrationConductivity_4000TOCeVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "5000TOC":
                    return new CalibrationConductivity_5000TOCVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "5000TOCE":
                    return new CalibrationConductivity_5000TOCeVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "5000TOCI":
                    return new CalibrationConductivity_5000TOCiVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                case "6000TOCI":
                    return new CalibrationConductivity_6000TOCiVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
                // Unrecognised models fall back to the skip screen here too.
                default:
                    return new CalibrationSkipVM(_certificate,
                        _proxy,
                        _navigation,
                        _language,
                        screenInfo.Name,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        this);
            }
        }

        /// <summary>
        /// Derives a PartType from the runtime type of a system part model. It is used only when no
        /// settings entry matches the part's name. The comparisons use GetType() equality, not
        /// `is`, so their order does not matter, and an unlisted subclass of a listed type is not
        /// matched. Null, and any type not listed, map to PartType.Base. For example, an object
        /// whose runtime type is SystemPartInfoTransmitterUnderTest5000TOC returns
        /// PartType.TUT_5000TOC, not PartType.TUT.
        /// </summary>
        private static PartType GetPartType(SystemPartInfoBase systemPartBase)
        {
            if (systemPartBase == null)
                return PartType.Base;
            if (systemPartBase.GetType() == typeof(SystemPartInfo))
                return PartType.Info;
            if (systemPartBase.GetType() == typeof(SystemPartInfoModel))
                return PartType.Model;
            if (systemPartBase.GetType() == typeof(SystemPartInfoHousing))
                return PartType.Housing;
            if (systemPartBase.GetType() == typeof(SystemPartInfoReference))
                return PartType.Reference;
            if (systemPartBase.GetType() == typeof(SystemPartInfoSensorUnderTest))
                return PartType.SUT;
            if (systemPartBase.GetType() == typeof(SystemPartInfoSensorUnderTest4000TOC))
                return PartType.SUT_4000TOC;
            if (systemPartBase.GetType() == typeof(SystemPartInfoSensorUnderTest4000TOCe))
                return PartType.SUT_4000TOCe;
            if (systemPartBase.GetType() == typeof(SystemPartInfoSensorUnderTest450TOC))
                return PartType.SUT_450TOC;
            if (systemPartBase.GetType() == typeof(SystemPartInfoSensorUnderTest5000TOC))
                return PartType.SUT_5000TOC;
            if (systemPartBase.GetType() == typeof(SystemPartInfoSensorUnderTest5000TOCe))
                return PartType.SUT_5000TOCe;
            if (systemPartBase.GetType() == typeof(SystemPartInfoSensorUnderTest5000TOCi))
                return PartType.SUT_5000TOCi;
            if (systemPartBase.GetType() == typeof(SystemPartInfoSensorUnderTest6000TOCi))
                return PartType.SUT_6000TOCi;
            if (systemPartBase.GetType() == typeof(SystemPartInfoSoftware))
                return PartType.Software;
            if (systemPartBase.GetType() == typeof(SystemPartInfoTOC))
                return PartType.TOC;
            if (systemPartBase.GetType() == typeof(SystemPartInfoTOCSelect))
                return PartType.TOCSelect;
            if (systemPartBase.GetType() == typeof(SystemPartInfoTransmitterUnderTest))
                return PartType.TUT;
            if (systemPartBase.GetType() == typeof(SystemPartInfoTransmitterUnderTest5000TOC))
                return PartType.TUT_5000TOC;
            if (systemPartBase.GetType() == typeof(SystemPartInfoTransmitterUnderTest5000TOCe))
                return PartType.TUT_5000TOCe;
            
            return PartType.Base;
        }
        /// <summary>
        /// Create a system part for screen display
        /// </summary>
        public SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPPMCertificate> parentVm, SystemPartInfoBase systemPart, SettingName settingName)
        {
            // Only systemPart is checked. parentVm is dereferenced in the lookup below to read the
            // current certificate's device model and the customer's maintenance type.
            if (systemPart == null)
                throw new ArgumentNullException(nameof(systemPart));

            // Looks up the configured parts for this setting name, with SettingType.General, the
            // device model and the maintenance type. The first part whose Name equals
            // systemPart.Name, ignoring case, wins. If GetSystemParts returns null, the `?.` skips
            // FirstOrDefault and the fallback is built. The fallback carries only Name and a
            // PartType from GetPartType, so its Section and Parameters stay unset. For example, a
            // part named "Reference" with no configured match and runtime type
            // SystemPartInfoReference becomes a SystemPart with PartType.Reference.
            var settingSystemPart = PPMSettings.GetSystemParts(settingName,
                                               SettingType.General,
                                               parentVm.CurrentCertificate.Device.Model,
                                               parentVm.CurrentCertificate.Customer.MaintenanceType)
                                               ?.FirstOrDefault(opt => string.Equals(opt.Name,
                                                                                       systemPart.Name,
                                                                                       StringComparison.InvariantCultureIgnoreCase)) ??
                                new SystemPart
                                {
                                    Name = systemPart.Name,
                                    PartType = GetPartType(systemPart)
                                };
            // Configured and fallback parts take the same path through the overload below, so they
            // produce the same kinds of view model.
            return CreateSystemPart(parentVm, settingSystemPart);
        }
        /// <summary>
        /// Create a SystemPartInfoBaseVM from a system part.
        /// </summary>
        public SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPPMCertificate> parentVm, SystemPart systemPart)
        {
            // Turns a configured SystemPart into its view model by switching on PartType. Every
            // branch passes the parent's ScreenName rather than a screen name of its own, and
            // passes parentVm as the parent. Each copies Name and Section from the SystemPart. The
            // TOC and TOCSelect branches also pass the part's parameters as name/value pairs.
            if (parentVm == null)
                throw new ArgumentNullException(nameof(parentVm));
            if (systemPart == null)
                throw new ArgumentNullException(nameof(systemPart));

            switch (systemPart.PartType)
            {
                case PartType.Base:
                    return new SystemPartInfoBaseVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm)
                    {
                            Name = systemPart.Name,
                            Section = systemPart.Section
                    };
                case PartType.Info:
                    return new SystemPartInfoVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                            Name = systemPart.Name,
                            Section = systemPart.Section
                    };
                case PartType.Model:
                    return new SystemPartInfoModelVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                            Name = systemPart.Name,
                            Section = systemPart.Section
                    };
                case PartType.Housing:
                    return new SystemPartInfoHousingVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                            Name = systemPart.Name,
                            Section = systemPart.Section
                    };
                case PartType.Reference:
                    return new SystemPartInfoReferenceVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.SUT:
                    return new SystemPartInfoSensorUnderTestVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.SUT_4000TOC:
                   return new SystemPartInfoSensorUnderTest4000TOCVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.SUT_4000TOCe:
                   return new SystemPartInfoSensorUnderTest4000TOCeVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.SUT_450TOC:
                    return new SystemPartInfoSensorUnderTest450TOCVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.SUT_5000TOC:
                    return new SystemPartInfoSensorUnderTest5000TOCVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.SUT_5000TOCe:
                    return new SystemPartInfoSensorUnderTest5000TOCeVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.SUT_5000TOCi:
                    return new SystemPartInfoSensorUnderTest5000TOCiVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.SUT_6000TOCi:
                    return new SystemPartInfoSensorUnderTest6000TOCiVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.Software:
                    return new SystemPartInfoSoftwareVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                // The TOC part is built in a separate helper. That helper is used only from this
                // switch, where both arguments have already been checked.
                case PartType.TOC:
                    return CreateTOC(parentVm, systemPart);
                // TOCSelect takes the same parameter list as the TOC part, built by
                // GetParametersMulti from systemPart.Parameters.
                case PartType.TOCSelect:
                    return new SystemPartInfoTOCSelectVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm,
                        GetParametersMulti(systemPart)){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.TUT:
                    return new SystemPartInfoTransmitterUnderTestVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.TUT_5000TOC:
                    return new SystemPartInfoTransmitterUnderTest5000TOCVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                case PartType.TUT_5000TOCe:
                    return new SystemPartInfoTransmitterUnderTest5000TOCeVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
                // A PartType value with no case here yields null rather than an exception. Any new
                // PartType needs a branch, or the part gets no view model.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the TOC part view model with its parameter pairs. parentVm is not checked here
        /// because the only caller, CreateSystemPart, has already rejected a null parent.
        /// </summary>
        private SystemPartInfoBaseVM CreateTOC(BaseVM<IPPMCertificate> parentVm, SystemPart systemPart)
        {
            if (systemPart == null)
                throw new ArgumentNullException(nameof(systemPart));

            return new SystemPartInfoTOCVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm,
                        GetParametersMulti(systemPart)){
                                 Name = systemPart.Name,
                                 Section = systemPart.Section
                             };
        }

        /// <summary>
        /// Projects each parameter to a (Name, Value) tuple and materialises the result with
        /// ToList. The view model therefore gets a fixed list, not a lazy query over the settings
        /// collection. A null Parameters yields an empty list. For example, one parameter with Name
        /// "Range" and Value "10" gives the single pair ("Range", "10").
        /// </summary>
        private static IEnumerable<(string, string)> GetParametersMulti(SystemPart systemPart)
        {
            return (systemPart.Parameters ?? Enumerable.Empty<SystemPartParameter>()).Select(x => (x.Name, x.Value)).ToList();
        }

        /// <summary>
        /// Picks the group type from the parts themselves. If any part has RowVisualization set,
        /// the group is GroupedRowSystemPartInfoBaseVM; otherwise it is the plain grouped view
        /// model. A null or empty sequence gives the plain group with no parts. Section is set to
        /// groupName in both cases. Any stops at the first row-visualised part. The sequence is
        /// enumerated again by ToList below, so it should be safe to enumerate twice.
        /// </summary>
        public GroupedSystemPartInfoBaseVM CreateSystemPartGroup(BaseVM<IPPMCertificate> parentVm, string groupName, IEnumerable<SystemPartInfoBaseVM> systemParts)
        {
           var systemPartGroups = systemParts != null && systemParts.Any(sp => sp.RowVisualization)
                                      ? new GroupedRowSystemPartInfoBaseVM(_certificate,
                                                                                 _proxy,
                                                                                 _navigation,
                                                                                 _language,
                                                                                 parentVm.ScreenName,
                                                                                 _dateTimeFormatProvider,
                                                                                 _mapper,
                                                                                 _certificateDataFactory,
                                                                                 parentVm) { Section = groupName }
                                     : new GroupedSystemPartInfoBaseVM(_certificate,
                                                                                 _proxy,
                                                                                 _navigation,
                                                                                 _language,
                                                                                 parentVm.ScreenName,
                                                                                 _dateTimeFormatProvider,
                                                                                 _mapper,
                                                                                 _certificateDataFactory,
                                                                                 parentVm) { Section = groupName };

            // May not be an error 
            systemPartGroups.SystemParts.AddRange(systemParts?.ToList() ??
                                                  Enumerable.Empty<SystemPartInfoBaseVM>().ToList());
            // The parts are added in the order given, and the group's type was fixed before they
            // were added.
            return systemPartGroups;
        }

        /// <summary>
        /// Builds an option view model from an option model. As with system parts, the configured
        /// options for this setting name, device model and maintenance type are searched by name,
        /// ignoring case. The fallback ModelOption carries only Name and a Default from
        /// IsActionDone: a done action gives Yes, one equal to false gives No, and otherwise None.
        /// Mandatory and UseComments keep their defaults in the fallback. parentVm is dereferenced
        /// without a null check.
        /// </summary>
        public OptionInfoVM CreateOptionInfo(BaseVM<IPPMCertificate> parentVm,
                                                       OptionInfo optionInfo, SettingName settingName)
        {
            if (optionInfo == null)
                throw new ArgumentNullException(nameof(optionInfo));

            var settingOption = PPMSettings.GetOptions(settingName,
                                                            SettingType.General,
                                                            parentVm.CurrentCertificate.Device.Model,
                                                            parentVm.CurrentCertificate.Customer.MaintenanceType)
                                              ?.FirstOrDefault(opt => string.Equals(opt.Name,
                                                                                    optionInfo.Name,
                                                                                    StringComparison.InvariantCultureIgnoreCase)) ??
                                     new ModelOption
                                     {
                                         Name = optionInfo.Name,
                                         Default = optionInfo.IsActionDone
                                                       ? OptionValueName.Yes
                                                       : optionInfo.IsActionDone == false
                                                             ? OptionValueName.No
                                                             : OptionValueName.None
                                     };
            // Both configured and fallback options go through the overload below, which is the
            // only place OptionInfoVM is created.
            return CreateOptionInfo(parentVm, settingOption);
        }

        /// <summary>
        /// Maps the configured default to the view model's answer. No becomes YesNoOption.No, Yes
        /// becomes YesNoOption.Yes, and any other value, such as None, becomes null. For example, a
        /// fallback built from an option whose action is done has Default Yes, so the new view
        /// model starts with IsActionDone set to Yes. Mandatory and UseComments are copied straight
        /// to IsMandatory and IsCommentsVisible.
        /// </summary>
        public OptionInfoVM CreateOptionInfo(BaseVM<IPPMCertificate> parentVm,
                                                       ModelOption modelOption)
        {
            if (parentVm == null)
                throw new ArgumentNullException(nameof(parentVm));
            if (modelOption == null)
                throw new ArgumentNullException(nameof(modelOption));

            return new OptionInfoVM(_certificate,
                                          _proxy,
                                          _navigation,
                                          _language,
                                          parentVm.ScreenName,
                                          _dateTimeFormatProvider,
                                          _mapper,
                                          _certificateDataFactory,
                                          parentVm)
            {
                Name = modelOption.Name,
                IsActionDone = modelOption.Default == OptionValueName.No
                                   ? YesNoOption.No
                                   : modelOption.Default == OptionValueName.Yes
                                         ? YesNoOption.Yes
                                         : (YesNoOption?) null,
                IsMandatory = modelOption.Mandatory,
                IsCommentsVisible = modelOption.UseComments,
            };
        }

        /// <summary>
        /// Calibration info groups are always the row-based group type, unlike system part groups,
        /// which only use rows when a part asks for it. Section is set to groupName. parentVm is
        /// not null-checked before its ScreenName is read.
        /// </summary>
        public GroupedRowCalibrationInfoBaseVM CreateCalibrationInfoGroup(BaseVM<IPPMCertificate> parentVm,
                                                                   string groupName, IEnumerable<CalibrationInfoBaseVM> calibrationInfos)
        {
            var groupInfos = new GroupedRowCalibrationInfoBaseVM(_certificate,
                                                           _proxy,
                                                           _navigation,
                                                           _language,
                                                           parentVm.ScreenName,
                                                           _dateTimeFormatProvider,
                                                           _mapper,
                                                           _certificateDataFactory,
                                                           parentVm) { Section = groupName };
            
            // May not be an error so just add an empty list here.
            groupInfos.CalibrationInfoData.AddRange(calibrationInfos?.ToList() ?? Enumerable.Empty<CalibrationInfoBaseVM>().ToList());
            // The entries are appended in the order given. A null sequence leaves
            // CalibrationInfoData as it was after construction.
            return groupInfos;
        }

        /// <summary>
        /// Creates one calibration info view model from a configured test. The view model type
        /// follows CalibrationInfoType. Every branch copies Name, Limit, Parameters and the three
        /// delegates PassFunc, ResultFunc and IsActiveFunc. The delegates are copied as references,
        /// so the view model calls the same functions the test holds. Section comes from the
        /// argument, not from the test, and may be null.
        /// </summary>
        public CalibrationInfoBaseVM CreateCalibrationInfo(BaseVM<IPPMCertificate> parentVm,
            CalibrationTest calibrationTest, string section)
        {
            if (parentVm == null)
                throw new ArgumentNullException(nameof(parentVm));
            if (calibrationTest == null)
                throw new ArgumentNullException(nameof(calibrationTest));

            switch (calibrationTest.CalibrationInfoType)
            {
                case CalibrationInfoType.Base:
                    return new CalibrationInfoBaseVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Section = section,
                                 Name = calibrationTest.Name,
                                 Limit = calibrationTest.Limit,
                                 PassFunc = calibrationTest.PassFunc,
                                 ResultFunc = calibrationTest.ResultFunc,
                                 IsActiveFunc = calibrationTest.IsActiveFunc,
                                 Parameters = calibrationTest.Parameters,
                             };
                case CalibrationInfoType.Info:
                    return new CalibrationInfoVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Section = section,
                                 Name = calibrationTest.Name,
                                 Limit = calibrationTest.Limit,
                                 PassFunc = calibrationTest.PassFunc,
                                 ResultFunc = calibrationTest.ResultFunc,
                                 IsActiveFunc = calibrationTest.IsActiveFunc,
                                 Parameters = calibrationTest.Parameters,
                             };
                case CalibrationInfoType.Reference:
                    return new CalibrationInfoReferenceVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Section = section,
                                 Name = calibrationTest.Name,
                                 Limit = calibrationTest.Limit,
                                 PassFunc = calibrationTest.PassFunc,
                                 ResultFunc = calibrationTest.ResultFunc,
                                 IsActiveFunc = calibrationTest.IsActiveFunc,
                                 Parameters = calibrationTest.Parameters,
                             };
                case CalibrationInfoType.ReferenceLED:
                    return new CalibrationInfoReferenceLEDVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Section = section,
                                 Name = calibrationTest.Name,
                                 Limit = calibrationTest.Limit,
                                 PassFunc = calibrationTest.PassFunc,
                                 ResultFunc = calibrationTest.ResultFunc,
                                 IsActiveFunc = calibrationTest.IsActiveFunc,
                                 Parameters = calibrationTest.Parameters,
                             };
                case CalibrationInfoType.ReferenceTestPoint:
                    return new CalibrationInfoReferenceTestPointVM(
                        _certificate,
                        _proxy,
                        _navigation,
                        _language,
                        parentVm.ScreenName,
                        _dateTimeFormatProvider,
                        _mapper,
                        _certificateDataFactory,
                        parentVm){
                                 Section = section,
                                 Name = calibrationTest.Name,
                                 Limit = calibrationTest.Limit,
                                 PassFunc = calibrationTest.PassFunc,
                                 ResultFunc = calibrationTest.ResultFunc,
                                 IsActiveFunc = calibrationTest.IsActiveFunc,
                                 Parameters = calibrationTest.Parameters,
                             };
                // A CalibrationInfoType with no case here yields null rather than an exception.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Finds the configured test for a calibration info model. The groups from
        /// GetCalibrationTests are flattened into (group, test) pairs, and the first test whose
        /// Name matches, ignoring case, is taken together with its group's Section. Groups are
        /// searched in the order returned, so a name that appears in two groups resolves to the
        /// first. parentVm is dereferenced without a null check.
        /// </summary>
        public CalibrationInfoBaseVM CreateCalibrationInfo(BaseVM<IPPMCertificate> parentVm,
                                                                    CalibrationInfoBase calibrationInfo,
                                                                    SettingName settingName)
        {
            if (calibrationInfo == null)
                throw new ArgumentNullException(nameof(calibrationInfo));

            // Because of the null-conditional operator, a null result from GetCalibrationTests
            // skips the rest of the chain, and ct becomes null as if no test matched.
            var ct = PPMSettings.GetCalibrationTests(settingName,
                                                        SettingType.General,
                                                        parentVm.CurrentCertificate.Device.Model,
                                                        parentVm.CurrentCertificate.Customer.MaintenanceType)
                                              ?.SelectMany(m => m.CalibrationTests,
                                                           (m,
                                                            t) =>
                                                           new
                                                               {
                                                                   m,
                                                                   t
                                                               })
                                              .Where(d => string.Equals(d.t.Name,
                                                                        calibrationInfo.Name,
                                                                        StringComparison.InvariantCultureIgnoreCase))
                                              .Select(d => new
                                              {
                                                  d.m.Section,
                                                  d.t
                                              })
                                              .FirstOrDefault();
            // With no match, a test is built from the model's Name and a type from
            // GetCalibrationType. Its Limit, functions and Parameters stay unset. For example, an
            // entry named "Conductivity" with no configured test gets a bare CalibrationTest of
            // that name.
            var testToUse = ct?.t ?? new CalibrationTest
            {
                Name = calibrationInfo.Name,
                CalibrationInfoType = GetCalibrationType(calibrationInfo)
            };
            // ct?.Section passes null when the fallback test is used, so unconfigured entries get
            // no section.
            return CreateCalibrationInfo(parentVm, testToUse, ct?.Section);
        }

        /// <summary>
        /// Compares the runtime type of calibrationInfo for exact equality with each calibration
        /// info view model type. Each listed type maps to its own CalibrationInfoType. Null, any
        /// unlisted type, and any subclass of a listed type all map to CalibrationInfoType.Base. It
        /// is only consulted when no configured test matches the entry's name.
        /// </summary>
        private static CalibrationInfoType GetCalibrationType(CalibrationInfoBase calibrationInfo)
        {
            if (calibrationInfo == null)
                return CalibrationInfoType.Base;
            if (calibrationInfo.GetType() == typeof(CalibrationInfoBaseVM))
                return CalibrationInfoType.Base;
            if (calibrationInfo.GetType() == typeof(CalibrationInfoVM))
                return CalibrationInfoType.Info;
            if (calibrationInfo.GetType() == typeof(CalibrationInfoReferenceVM))
                return CalibrationInfoType.Reference;
            if (calibrationInfo.GetType() == typeof(CalibrationInfoReferenceLEDVM))
                return CalibrationInfoType.ReferenceLED;
            if (calibrationInfo.GetType() == typeof(CalibrationInfoReferenceTestPointVM))
                return CalibrationInfoType.ReferenceTestPoint;
            return CalibrationInfoType.Base; 
        }
    }
}
