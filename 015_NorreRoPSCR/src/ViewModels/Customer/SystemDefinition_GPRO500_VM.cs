/*
 * Builds the GPRO500 system-definition screen, which holds an application questionnaire and a list
 * of system part view models, and writes both back into the certificate on save.
 * InitializeViewModel takes its data from one source, in this order: saved data for a resumed
 * certificate, then the specification when it is in use, then the parts configured for the device
 * model. Each part view model is created by the screen child factory, filled by the type mapper,
 * and then initialized. On save, a new GPRO500 data object replaces the certificate's system
 * definition.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class SystemDefinition_GPRO500_VM : BaseChildVM<IPSCRCertificate, CustomerVM>
    {
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;
        private string _applicationQuestionnaire;
        /// <summary>
        /// Nothing here clears this list, so each InitializeViewModel call appends to it.
        /// </summary>
        public List<SystemPartVM> SystemParts { get; } = new List<SystemPartVM>();

        public SystemDefinition_GPRO500_VM(IPSCRCertificate certificate, IProxy proxy, 
            ICertificateNavigation navigation, ILanguageInstance language,
            string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
            IScreenChildFactory screenChildFactory, 
            CustomerVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            if (CurrentCertificate.IsResumed)
            {
                // When the saved data is another system-definition type, the screen fields stay
                // unmapped, but its parts are still loaded below.
                if (CurrentCertificate.SystemDefinitionData is SystemDefinitionData_GPRO500)
                    _mapper.Map<SystemDefinitionDataBase, SystemDefinition_GPRO500_VM>(CurrentCertificate.SystemDefinitionData, this);
                
                // If SystemDefinitionData is null, the conditional chain yields null and the list
                // stays empty.
                SystemParts.AddRange(CurrentCertificate.SystemDefinitionData?.SystemParts.Select(si => _mapper.Map<SystemPartBase, SystemPartVM>(si, 
                            _screenChildFactory.CreateSystemPart(this, si, SettingName.SystemDefinition))) ?? Enumerable.Empty<SystemPartVM>());

            }
            else if (CurrentCertificate.Specification.ShouldUse)
            {
                if (CurrentCertificate.Specification.SystemDefinition is SystemDefinitionData_GPRO500)
                    _mapper.Map<SystemDefinitionDataBase, SystemDefinition_GPRO500_VM>(CurrentCertificate.Specification.SystemDefinition, this);

                // This is a left outer join on Name. Each configured part appears once per
                // matching specification part, or once with no match. For example, configured
                // parts A and B with a specification holding only B give A mapped from settings
                // and B mapped from the specification, in configuration order. The view model
                // itself is always created from the setting part.
                SystemParts.AddRange((from settPart in PSCRSettings.GetSystemParts(LookupFiles.SettingName.SystemDefinition, LookupFiles.SettingType.General, CurrentCertificate.Device.Model)
                    join specPart in (CurrentCertificate.Specification.SystemDefinition?.SystemParts ?? Enumerable.Empty<SystemPartBase>())
                        on settPart.Name equals specPart.Name into parts
                    from specPart in parts.DefaultIfEmpty()
                    select new { Setting = settPart, Specification = specPart })
                .Select(part => part.Specification == null ? _mapper.Map<SystemPart, SystemPartVM>(part.Setting, _screenChildFactory.CreateSystemPart(this, part.Setting))
                    : _mapper.Map<SystemPartBase, SystemPartVM>(part.Specification, _screenChildFactory.CreateSystemPart(this, part.Setting)))
                        ?? Enumerable.Empty<SystemPartVM>());
            } 
            else
            {
                // With no resumed data and no specification in use, parts come only from
                // configuration; a null result leaves the list empty.
                SystemParts.AddRange(PSCRSettings.GetSystemParts(LookupFiles.SettingName.SystemDefinition, LookupFiles.SettingType.General, CurrentCertificate.Device.Model)
                        ?.Select(si => _mapper.Map<SystemPart, SystemPartVM>(si, 
                            _screenChildFactory.CreateSystemPart(this, si)))
                        ?? Enumerable.Empty<SystemPartVM>());
            }
            
            // Parts are initialized only after the whole list is built, whichever branch filled
            // it.
            foreach (var item in SystemParts)
            {
                item.InitializeViewModel();
            }
        }

        
        public override IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            return SystemParts.SelectMany(sp => sp.Messages);
        }
        
        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            // A fresh data object is used, so fields not mapped from this view model keep the
            // factory's values and not the earlier saved ones.
            var sysDef = _certificateDataFactory.CreateSystemDefinitionFor_GPRO500();
            CurrentCertificate.SystemDefinitionData =
                    _mapper.Map<SystemDefinition_GPRO500_VM, SystemDefinitionData_GPRO500>(this, sysDef);
            // The mapped list is emptied so that it holds only parts that part view models add in
            // their own ParentSaved handlers; SystemPartSCKLocationVM, for example, appends its
            // mapped part there.
            CurrentCertificate.SystemDefinitionData.SystemParts.Clear();
            base.ParentSaved(sender, args);
        }

        /// <summary>
        /// This is false when the root parent is not a CustomerVM; the validator applies the same
        /// test to gate its rules.
        /// </summary>
        public bool IsModelValid => (GetRootParent() as CustomerVM)?.IsModelValid ?? false;
        
        /// <summary>
        /// An empty part list does not make the screen invalid, because All returns true for no
        /// items.
        /// </summary>
        public override bool IsValid => base.IsValid && SystemParts.All(i => i.IsValid);

        public string ApplicationQuestionnaire
        {
            get { return _applicationQuestionnaire; }
            set
            {
                // Assigning an equal value returns early and raises no change notification.
                if (_applicationQuestionnaire == value)
                    return;
                _applicationQuestionnaire = value;
                RaisePropertyChanged(() => ApplicationQuestionnaire);
            }
        }
    }
}
