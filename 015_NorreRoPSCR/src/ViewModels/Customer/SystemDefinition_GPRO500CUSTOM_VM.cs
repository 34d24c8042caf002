/*
 * Child view model of the customer screen that loads, validates and saves one kind of system
 * definition for a certificate. On initialization it fills its own fields and a list of system
 * part view models from one of three sources: stored certificate data when the certificate is
 * resumed, otherwise a specification merged with device-model settings, or those settings alone.
 * Each part is then initialized. When the parent saves, this view model is mapped into a freshly
 * created data object that replaces the certificate's system definition. The validator requires
 * the date and questionnaire text only while the root customer view model reports a valid model.
 */
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.Factories;
using ISFS.WPF.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class SystemDefinition_GPRO500CUSTOM_VM : BaseChildVM<IPSCRCertificate, CustomerVM>
    {
        /// <summary>
        /// Entries are appended by InitializeViewModel; validity and child messages are collected
        /// from them.
        /// </summary>
        public List<SystemPartVM> SystemParts { get; } = new List<SystemPartVM>();

        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

        public SystemDefinition_GPRO500CUSTOM_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory, CustomerVM parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Resumed certificates restore from their stored data; new ones start from the
            // specification and settings.
            if (CurrentCertificate.IsResumed)
            {
                // The type check limits field mapping to stored data of this same kind, but parts
                // are read from any kind; null data yields no parts through the fallback.
                if (CurrentCertificate.SystemDefinitionData is SystemDefinitionData_GPRO500CUSTOM)
                {
                    _mapper.Map(CurrentCertificate.SystemDefinitionData, this);
                }
                SystemParts.AddRange(CurrentCertificate.SystemDefinitionData?.SystemParts.Select(si => _mapper.Map(si, _screenChildFactory.CreateSystemPart(this, si, SettingName.SystemDefinition)))
                                                      ?? Enumerable.Empty<SystemPartVM>());
            }
            else
            {
                if (CurrentCertificate.Specification.ShouldUse)
                {
                    if (CurrentCertificate.Specification.SystemDefinition is SystemDefinitionData_GPRO500CUSTOM)
                    {
                        _mapper.Map(CurrentCertificate.Specification.SystemDefinition, this);
                    }
                    // GroupJoin plus DefaultIfEmpty forms a left join by Name. Every setting part
                    // for the device model is kept, and a same-named specification part supplies
                    // the values where one exists. Example: settings A and B with specification B
                    // gives A from its setting and B from the specification. Specification parts
                    // with no matching setting are dropped, and duplicate names give one part per
                    // match.
                    SystemParts.AddRange(PSCRSettings.GetSystemParts(SettingName.SystemDefinition, SettingType.General, CurrentCertificate.Device.Model)
                                                     .GroupJoin(CurrentCertificate.Specification.SystemDefinition?.SystemParts ?? Enumerable.Empty<SystemPartBase>(), settPart => settPart.Name, specPart => specPart.Name,
                                                           (settPart, parts) => new {settPart, parts})
                                                     .SelectMany(b => b.parts.DefaultIfEmpty(), (b, specPart) => new {Setting = b.settPart, Specification = specPart})
                                                     .Select(part =>
                                                             part.Specification == null
                                                                 ? _mapper.Map(part.Setting, _screenChildFactory.CreateSystemPart(this, part.Setting))
                                                                 : _mapper.Map(part.Specification, _screenChildFactory.CreateSystemPart(this, part.Setting)))
                                                     ?? Enumerable.Empty<SystemPartVM>());
                }
                else
                {
                    // With no specification, each part comes from the device model's general
                    // settings; a null result from GetSystemParts leaves the list empty.
                    SystemParts.AddRange(PSCRSettings.GetSystemParts(SettingName.SystemDefinition, SettingType.General, CurrentCertificate.Device.Model)
                                                     ?.Select(si => _mapper.Map(si, _screenChildFactory.CreateSystemPart(this, si))) ?? Enumerable.Empty<SystemPartVM>());
                }
            }

            // Parts are initialized only after the list is complete, whichever branch filled it.
            foreach (var systemPartVm in SystemParts)
            {
                systemPartVm.InitializeViewModel();
            }
        }

        public override IEnumerable<Message> GetChildMessages() => SystemParts.SelectMany(sp => sp.Messages);

        /// <summary>
        /// A new data object is created on each save, so only values mapped from this view model
        /// reach the certificate.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            var toMapTo = _certificateDataFactory.CreateSystemDefinitionFor_GPRO500CUSTOM();
            CurrentCertificate.SystemDefinitionData = _mapper.Map(this, toMapTo);
            // The saved definition carries no system parts, whatever the mapping copied into it.
            CurrentCertificate.SystemDefinitionData.SystemParts.Clear();
            base.ParentSaved(sender, args);
        }

        #region BINDABLE PROPERTIES
        /// <summary>
        /// False when the root is not a CustomerVM.
        /// </summary>
        public bool IsModelValid => (GetRootParent() as CustomerVM)?.IsModelValid ?? false;
        #endregion

        /// <summary>
        /// An empty part list counts as valid, so only the base rules decide then.
        /// </summary>
        public override bool IsValid => base.IsValid && SystemParts.All(i => i.IsValid);

        #region NotifyProperties
        private string _applicationQuestionnaire;

        public string ApplicationQuestionnaire
        {
            get { return _applicationQuestionnaire; }
            set
            {
                // Skipping equal values avoids raising change notifications when nothing changed.
                if (_applicationQuestionnaire == value) return;
                _applicationQuestionnaire = value;
                RaisePropertyChanged(() => ApplicationQuestionnaire);
            }
        }
        private DateTime? _targetCommissioningDate;

        public DateTime? TargetCommissioningDate
        {
            get { return _targetCommissioningDate; }
            set
            {
                if (_targetCommissioningDate == value) return;
                _targetCommissioningDate = value;
                RaisePropertyChanged(() => TargetCommissioningDate);
            }
        }
        #endregion
    }

    public class SystemDefinition_GPRO500CUSTOM_VMValidator : MiraCalBaseValidator<SystemDefinition_GPRO500CUSTOM_VM>
    {
        public SystemDefinition_GPRO500CUSTOM_VMValidator()
        {
            // The condition disables the rule when the root customer model is invalid or the root
            // is not a CustomerVM; messages are resource keys.
            RuleFor(x => x.TargetCommissioningDate).NotEmpty().When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).WithMessage("RuleReq_TargetCommissioningDate");
            // Under the same condition the text must be non-empty and at most 100 characters.
            RuleFor(x => x.ApplicationQuestionnaire).NotEmpty().When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).WithMessage("RuleReq_ApplicationQuestionnaire")
                                                    .Length(0, 100).When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).WithMessage("RuleMaxLen_ApplicationQuestionnaire");
        }
    }
}
