using System;
using System.Linq;

using Castle.Core;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.Windsor;

using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.CalibrationData;
using NorreRo.PSCR.ViewModels.Customer;
using NorreRo.PSCR.ViewModels.Final;
using NorreRo.PSCR.ViewModels.SiteQualification;
using NorreRo.PSCR.ViewModels.TasksCompleted;

using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using PRIRONOR.Certificates.PSCR.Models.Specification;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.Factories
{
    /// <summary>
    /// This class is used to create new ViewModels.
    /// </summary>
    /// <remarks>
    /// Note that in the create methods
    /// we actually pass in the ScreenFactory being used
    /// to any view models who might need to create SystemParts.
    /// This way we can use factory injection to keep
    /// lower level components from needing to know
    /// what derived implementations are being used.
    /// </remarks>
    public class ScreenFactory : IScreenFactory, IScreenChildFactory
    {
        /// <summary>
        /// The certificate being edited. Its Device.Model selects the class in every sub-screen
        /// switch, and each created view model receives this same instance.
        /// </summary>
        private readonly IPSCRCertificate _certificate;
        private readonly IProxy _proxy;
        private readonly ICertificateNavigation _navigation;
        private readonly ILanguageInstance _language;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ICertificateCounterAccess _certificateCounterAccess;
        private readonly IDsmUtilitiesWrapper _dsmUtilities;
        private readonly ICertificateDataFactory _certificateDataFactory;
        /// <summary>
        /// Passed to every view model except OptionInfoVM, which is built without a mapper.
        /// </summary>
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="NorreRo.PSCR.ViewModels.Factories.ScreenFactory"/> class.
        /// </summary>
        public ScreenFactory(
            IPSCRCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ICertificateCounterAccess certificateCounterAccess,
            IDsmUtilitiesWrapper dsmUtilities,
            ICertificateDataFactory certificateDataFactory,
            ITypeMapper mapper
        )
        {
            // Only stores the references and does no null checks, so a missing dependency shows up
            // later, inside whichever view model uses it.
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
        /// Creates a new instance of a MiraCalBaseViewModel.
        /// </summary>
        /// <returns>A new instance of a ViewModel.</returns>
        /// <param name="screenInfo">Information about the screen to create.</param>
        public MiraCalBaseViewModel CreateScreen(Screen screenInfo)
        {
            // Rejects a null argument at once rather than failing later on the Name access.
            if (screenInfo == null)
                throw new ArgumentNullException("screenInfo"); //$NON-NLS-1$

            // Upper-casing with the invariant culture lets "Customer", "customer" and "CUSTOMER"
            // reach the same case. Any spelling outside the five listed names goes to the default
            // branch.
            switch (screenInfo.Name.ToUpperInvariant())
            {
                case "CUSTOMER":
                    // CustomerVM is the only screen that receives the counter access and the
                    // utilities wrapper. It takes this factory as its child factory, and
                    // CreateSystemDefinition expects a CustomerVM as its parent.
                    return new CustomerVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
		                                          _dateTimeFormatProvider, _mapper, this,
		                                          _certificateCounterAccess, _dsmUtilities);
                case "SITEQUALIFICATION":
                    // SiteQualificationVM and TasksCompletedVM also receive the certificate data
                    // factory. CalibrationDataVM and FinalVM do not.
                    return new SiteQualificationVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
		                                                   _dateTimeFormatProvider,
				                                           _mapper, _certificateDataFactory, this);
                case "TASKSCOMPLETED":
                    return new TasksCompletedVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
		                                                _dateTimeFormatProvider,
		                                                _mapper, _certificateDataFactory, this);
                case "CALIBRATIONDATA":
                    // The parent type that CreateCalibrationData expects, so the calibration
                    // sub-screen is requested through this factory instance.
                    return new CalibrationDataVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
		                                                 _dateTimeFormatProvider,
		                                                 _mapper, this);
                case "FINAL":
                    // FinalVM has no matching child method in this class, but it still receives
                    // the factory for any children it creates.
                    return new FinalVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
		                                       _dateTimeFormatProvider,
		                                       _mapper, this);

                default:
                    // Unlike the child methods, which return null for an unknown model, an unknown
                    // screen name throws. The caller cannot get a null screen back from this
                    // method.
                    throw new ArgumentOutOfRangeException("screenInfo.Name"); //$NON-NLS-1$
            }
        }

        #region Screen Child Factories

        /// <summary>
        /// Creates the system definition view model for the certificate.
        /// </summary>
        /// <returns>The system definition sub-screen.</returns>
        /// <param name="parentVm">The parent view model.</param>
        public BaseVM<IPSCRCertificate> CreateSystemDefinition(CustomerVM parentVm)
        {
            // Only the parent is checked. _certificate.Device.Model is read without a check, so
            // the certificate must already carry a device with a model.
            if (parentVm == null)
                throw new ArgumentNullException("parentVm");

            // The model text is matched after upper-casing, and spaces must match exactly. For
            // example "gpro 500 custom" becomes "GPRO 500 CUSTOM" and selects the custom class,
            // while "GPRO500" matches no case and returns null.
            switch (_certificate.Device.Model.ToUpperInvariant())
            {
                // Both model codes share one view model class, because the first case label falls
                // through to the second.
                case "2300NA":
                case "2301NA":
                    // The child takes its screen name from the parent and also receives the parent
                    // itself as the last argument, so it belongs to the customer screen.
                    return new SystemDefinition_2300NA_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                         _dateTimeFormatProvider,
		                                                         _mapper, _certificateDataFactory, this, parentVm);

                case "3000CS":
                    return new SystemDefinition_3000CS_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                         _dateTimeFormatProvider,
		                                                         _mapper, _certificateDataFactory, this, parentVm);

                case "GPRO 500":
                    return new SystemDefinition_GPRO500_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                          _dateTimeFormatProvider,
		                                                          _mapper, _certificateDataFactory, this, parentVm);
                    
                case "GPRO 500 CUSTOM":
                    return new SystemDefinition_GPRO500CUSTOM_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                          _dateTimeFormatProvider,
		                                                          _mapper, _certificateDataFactory, this, parentVm);

                case "2800SI":
                    return new SystemDefinition_2800SI_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                          _dateTimeFormatProvider,
		                                                          _mapper, _certificateDataFactory, this, parentVm);
		                                                          
                // A model not listed above gives no system definition sub-screen, so callers must
                // allow for null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Works out which PartType to use when the settings hold no entry for a part, based on the
        /// part's runtime class.
        /// </summary>
        private static PartType GetPartType (SystemPartBase systemPartBase)
        {
            // A null part maps to Base instead of throwing.
            if (systemPartBase == null) return PartType.Base;

            // The comparison uses GetType() equality, so it matches exact classes only. An
            // instance of a class derived from one of these five does not match and falls through
            // to Base.
            if (systemPartBase.GetType() == typeof(SystemPartTagLocation)) return PartType.TagLocation;
            else if (systemPartBase.GetType() == typeof(SystemPartTag)) return PartType.Tag;
            else if (systemPartBase.GetType() == typeof(SystemPartSCKLocation)) return PartType.SCKLocation;
            else if (systemPartBase.GetType() == typeof(SystemPartSCK)) return PartType.SCK;
            else if (systemPartBase.GetType() == typeof(SystemPartSW)) return PartType.SW;

            // Every other runtime type is treated as a plain part, which gets the generic
            // SystemPartVM in the overload.
            return PartType.Base;
        }

        // note that the systemPartBase.OutOfProductionDate is not used in creating a new system part!!!
        public SystemPartVM CreateSystemPart(
            BaseVM<IPSCRCertificate> parentVm, SystemPartBase systemPart, SettingName settingName)
        {
            // parentVm is not checked at this point, and the settings lookup below reads
            // parentVm.CurrentCertificate.
            if (systemPart == null)
                throw new ArgumentNullException("systemPart");

            // The settings are read for the given setting name, the General type and the parent
            // certificate's model. The null-conditional handles a missing list. Names are compared
            // with the invariant culture and ignoring case, so "tag" finds an entry named "TAG",
            // and if several entries share a name the first one wins.
            SystemPart systemPartFromSettings =
                PSCRSettings.GetSystemParts(settingName, SettingType.General, parentVm.CurrentCertificate.Device.Model)?
                    .FirstOrDefault(opt => string.Equals(opt.Name, systemPart.Name, StringComparison.InvariantCultureIgnoreCase));

            // Fallback when the settings hold no entry
            if (systemPartFromSettings == null)
            {
                systemPartFromSettings = new SystemPart();
                systemPartFromSettings.Name = systemPart.Name;
                systemPartFromSettings.PartType = GetPartType(systemPart);
            }

            // Both paths end in the overload below, so the view model class is always chosen from
            // the entry's PartType and not from the incoming object.
            return CreateSystemPart(parentVm, systemPartFromSettings);
        }

        /// <summary>
        /// Creates a system part based on the specific type
        /// received in the systemPart parameter.
        /// </summary>
        /// <returns>The system part view model for the specific
        /// system part type, or null for an unknown part type.</returns>
        /// <param name="parentVm">The parent view model.</param>
        /// <param name="systemPart">The system part to create a view model for.</param>
        public SystemPartVM CreateSystemPart(BaseVM<IPSCRCertificate> parentVm, SystemPart systemPart)
        {
            // Both arguments are required. This overload can also be called directly with an entry
            // taken from the settings.
            if (parentVm == null)
                throw new ArgumentNullException("parentVm");

            if (systemPart == null)
                throw new ArgumentNullException("systemPart");

            // Each case builds the view model class that matches the part type, with the same
            // constructor arguments. Name is set by an object initializer, which runs after the
            // constructor, so the constructor itself still sees an unset Name.
            switch (systemPart.PartType)
            {
                // Base is also what GetPartType returns for a null part or an unrecognised class,
                // so such parts get this generic view model.
                case PartType.Base:
                    return new SystemPartVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                             _dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm)
                	              {
	                	              Name = systemPart.Name
		                              };

                case PartType.SCK:
                    // The part view models receive the parent view model but not this factory, so
                    // they cannot create further children through it.
                    return new SystemPartSCKVM(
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
			                       Name = systemPart.Name
		                       };

                case PartType.SCKLocation:
                    return new SystemPartSCKLocationVM(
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
			                       Name = systemPart.Name
		                       };

                case PartType.SW:
                    return new SystemPartSWVM(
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
			                       Name = systemPart.Name
		                       };

                case PartType.Tag:
                    return new SystemPartTagVM(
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
			                       Name = systemPart.Name
		                       };

                case PartType.TagLocation:
                    return new SystemPartTagLocationVM(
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
			                       Name = systemPart.Name
		                       };
                // A PartType value without a case here gives null rather than an exception.
                default:
                    return null;
            }
        }

        public OptionInfoVM CreateOptionInfo(
            BaseVM<IPSCRCertificate> parentVm, OptionInfo optionInfo, SettingName settingName)
        {
            // As in CreateSystemPart, the option is checked here, but parentVm is first checked
            // only in the overload.
            if (optionInfo == null)
                throw new ArgumentNullException("optionInfo");

            // The same lookup rules as for system parts: the setting name, the General type, the
            // parent certificate's model, and the first entry whose name matches ignoring case.
            ModelOption modelOptionFromSettings =
                PSCRSettings.GetOptions(settingName, SettingType.General, parentVm.CurrentCertificate.Device.Model)?
                    .FirstOrDefault(opt => string.Equals(opt.Name, optionInfo.Name, StringComparison.InvariantCultureIgnoreCase));

            // Fallback when the settings hold no entry
            if (modelOptionFromSettings == null)
            {
                modelOptionFromSettings = new ModelOption();
                modelOptionFromSettings.Name = optionInfo.Name;
                // An action marked as done gives the default Yes and one marked not done gives No.
                // The overload turns these back into YesNoOption.Yes or No, so the current answer
                // survives the round trip.
                modelOptionFromSettings.Default = optionInfo.IsActionDone ? OptionValueName.Yes : !optionInfo.IsActionDone ? OptionValueName.No : OptionValueName.None;
            }

            return CreateOptionInfo(parentVm, modelOptionFromSettings);
        }

        public OptionInfoVM CreateOptionInfo(BaseVM<IPSCRCertificate> parentVm, ModelOption modelOption)
        {
            // Both arguments are required here, because the entry may come straight from the
            // settings.
            if (parentVm == null)
                throw new ArgumentNullException("parentVm");

            if (modelOption == null)
                throw new ArgumentNullException("modelOption");

            // Yes and No carry over as answers. Any other default, such as None, leaves
            // IsActionDone null, so the option shows no answer yet.
            OptionInfoVM optionInfoVm = new OptionInfoVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                    _dateTimeFormatProvider, _certificateDataFactory, parentVm)
		                                               {
			                                               Name = modelOption.Name,
			                                               IsActionDone =
				                                               modelOption.Default == OptionValueName.No ? YesNoOption.No :
					                                               modelOption.Default == OptionValueName.Yes
						                                               ? YesNoOption.Yes
						                                               : (YesNoOption?)null,
			                                               IsMandatory = modelOption.Mandatory,
		                                                   IsCommentsVisible =  modelOption.UseComments
		                                               };

            // Unlike the other child methods, this never returns null: every entry produces an
            // option view model.
            return optionInfoVm;
        }

        /// <summary>
        /// Creates the installation site criteria screen.
        /// </summary>
        /// <returns>The installation site criteria view model.</returns>
        /// <param name="parentVm">The parent view model.</param>
        public BaseVM<IPSCRCertificate> CreateInstallationSiteCriteria(SiteQualificationVM parentVm)
        {
            // Supports the same five model groups as CreateSystemDefinition but in a different
            // order. Order does not matter, because each case label is a distinct constant.
            if (parentVm == null)
                throw new ArgumentNullException("parentVm");

            // Matching works as in CreateSystemDefinition: upper-cased model text, exact spacing,
            // and the two model codes sharing one class.
            switch (_certificate.Device.Model.ToUpperInvariant())
            {
                case "2300NA":
                case "2301NA":
                    return new InstallationSiteCriteria_2300NA_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
			                                                        _dateTimeFormatProvider,
			                                                        _mapper, _certificateDataFactory, this, parentVm);

                case "2800SI":
                    return new InstallationSiteCriteria_2800SI_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
			                                                        _dateTimeFormatProvider,
			                                                        _mapper, _certificateDataFactory, this, parentVm);

                case "3000CS":
                    return new InstallationSiteCriteria_3000CS_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
			                                                        _dateTimeFormatProvider,
			                                                        _mapper, _certificateDataFactory, this, parentVm);
                    
                case "GPRO 500":
                    return new InstallationSiteCriteria_GPRO500_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                          _dateTimeFormatProvider,
		                                                          _mapper, _certificateDataFactory, this, parentVm);

                case "GPRO 500 CUSTOM":
                    return new InstallationSiteCriteria_GPRO500CUSTOM_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                          _dateTimeFormatProvider,
		                                                          _mapper, _certificateDataFactory, this, parentVm);

                default:
                    // A model not listed above has no installation site criteria sub-screen, and
                    // the caller receives null.
                    return null;
            }
        }

        /// <summary>
        /// Creates a new Installation Site Environment Criteria
        /// sub-screen view model for the current device being certified.
        /// </summary>
        /// <returns>An instance of a view model.</returns>
        /// <param name="parentVm">The parent ViewModel.</param>
        public BaseVM<IPSCRCertificate> CreateInstallationSiteEnvironmentCriteria(SiteQualificationVM parentVm)
        {
            // The parent must be the site qualification screen, the same parent type as for the
            // installation site criteria.
            if (parentVm == null)
                throw new ArgumentNullException("parentVm");

            // Only three model groups are handled here. Both GPRO 500 variants fall to the default
            // branch and get no environment criteria sub-screen, even though they do get
            // installation site criteria.
            switch (_certificate.Device.Model.ToUpperInvariant())
            {
                case "2300NA":
                case "2301NA":
                    return new InstallationSiteEnvironmentCriteria_2300NA_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
			                                                                   _dateTimeFormatProvider,
			                                                                   _mapper, _certificateDataFactory, this, parentVm);

                case "2800SI":
                    return new InstallationSiteEnvironmentCriteria_2800SI_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
			                                                                   _dateTimeFormatProvider,
			                                                                   _mapper, _certificateDataFactory, this, parentVm);

                case "3000CS":
                    return new InstallationSiteEnvironmentCriteria_3000CS_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
			                                                                   _dateTimeFormatProvider,
			                                                                   _mapper, _certificateDataFactory, this, parentVm);
                    
                default:
                    // A null result here means the device model has no environment criteria
                    // sub-screen.
                    return null;
            }
        }

        /// <summary>
        /// Creates a new calibration data sub-screen view model for
        /// the current device being certified.
        /// </summary>
        /// <returns>An instance of a view model.</returns>
        /// <param name="parentVm">The parent ViewModel.</param>
        public BaseVM<IPSCRCertificate> CreateCalibrationData(CalibrationDataVM parentVm)
        {
            // Takes the calibration data screen created by CreateScreen as its parent.
            if (parentVm == null)
                throw new ArgumentNullException("parentVm");

            // Lists the same three model groups as the environment criteria, so the GPRO 500
            // models get null here as well.
            switch (_certificate.Device.Model.ToUpperInvariant())
            {
                case "2300NA":
                case "2301NA":
                    return new CalibrationData_2300NA_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                        _dateTimeFormatProvider,
		                                                        _mapper, _certificateDataFactory, this, parentVm);

                case "2800SI":
                    return new CalibrationData_2800SI_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                        _dateTimeFormatProvider,
		                                                        _mapper, _certificateDataFactory, this, parentVm);

                case "3000CS":
                    return new CalibrationData_3000CS_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                        _dateTimeFormatProvider,
		                                                        _mapper, _certificateDataFactory, this, parentVm);

                default:
                    // A null result means the device model has no calibration data sub-screen.
                    return null;
            }
        }

        /// <summary>
        /// Creates a new tasks completed sub-screen view model for the
        /// current device being certified.
        /// </summary>
        /// <returns>An instance of a view model.</returns>
        /// <param name="parentVm">The parent ViewModel.</param>
        public BaseVM<IPSCRCertificate> CreateTasksCompletedData(TasksCompletedVM parentVm)
        {
            // Takes the tasks completed screen as its parent and gives its child the parent's
            // screen name.
            if (parentVm == null)
                throw new ArgumentNullException("parentVm");

            // Covers all five model groups handled by CreateSystemDefinition and
            // CreateInstallationSiteCriteria.
            switch (_certificate.Device.Model.ToUpperInvariant())
            {
                case "2300NA":
                case "2301NA":
                    return new TasksCompleted_2300NA_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                        _dateTimeFormatProvider,
		                                                        _mapper, _certificateDataFactory, this, parentVm);

                case "2800SI":
                    return new TasksCompleted_2800SI_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                        _dateTimeFormatProvider,
		                                                        _mapper, _certificateDataFactory, this, parentVm);

                case "3000CS":
                    return new TasksCompleted_3000CS_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                        _dateTimeFormatProvider,
		                                                        _mapper, _certificateDataFactory, this, parentVm);
                    
                case "GPRO 500":
                    return new TasksCompleted_GPRO500_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                          _dateTimeFormatProvider,
		                                                          _mapper, _certificateDataFactory, this, parentVm);

                case "GPRO 500 CUSTOM":
                    return new TasksCompleted_GPRO500CUSTOM_VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
		                                                          _dateTimeFormatProvider,
		                                                          _mapper, _certificateDataFactory, this, parentVm);

                default:
                    // A model outside the five groups gets no tasks completed sub-screen, and the
                    // caller receives null.
                    return null;
            }
        }

        #endregion
    }
}
