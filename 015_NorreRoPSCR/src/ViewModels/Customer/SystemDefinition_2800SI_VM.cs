/*
 * Builds and checks the system-definition screen of a 2800SI certificate, as a child of the
 * customer screen. Initialization fills the analyzer location and a list of system-part view
 * models from one of three sources: the saved data of a resumed certificate, the specification
 * merged with the device model's settings, or the settings alone. Each part is then initialized,
 * and the parts' messages and validity roll up into this view model. When the parent saves, a new
 * 2800SI data object is mapped from this view model onto the certificate. A validator limits the
 * analyzer location length while the customer model is valid.
 */
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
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
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class SystemDefinition_2800SI_VM : BaseChildVM<IPSCRCertificate, CustomerVM>
    {
        private readonly ITypeMapper _mapper;

        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;
        private string _analyzerLocation;

        /// <summary>
        /// Filled only by InitializeViewModel, which appends without clearing, so running it again
        /// would add the parts a second time.
        /// </summary>
        public List<SystemPartVM> SystemParts { get; } = new List<SystemPartVM>();

        public SystemDefinition_2800SI_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory, CustomerVM parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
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
                // The 2800SI fields are copied only when the stored data is of that type, but
                // parts load either way; null stored data gives an empty list.
                if (CurrentCertificate.SystemDefinitionData is SystemDefinitionData_2800SI definitionData)
                {
                    _mapper.Map<SystemDefinitionDataBase, SystemDefinition_2800SI_VM>(CurrentCertificate.SystemDefinitionData, this);
                }

                SystemParts.AddRange(CurrentCertificate.SystemDefinitionData?.SystemParts
                    .Select(si => _mapper.Map<SystemPartBase, SystemPartVM>(si, _screenChildFactory.CreateSystemPart(this, si, SettingName.SystemDefinition))) ?? Enumerable.Empty<SystemPartVM>());
            }
            else if (CurrentCertificate.Specification.ShouldUse)
            {
                if (CurrentCertificate.Specification.SystemDefinition is SystemDefinitionData_2800SI)
                {
                    _mapper.Map<SystemDefinitionDataBase, SystemDefinition_2800SI_VM>(CurrentCertificate.Specification.SystemDefinition, this);
                }

                // Left outer join of setting parts with specification parts by Name. Each setting
                // part gives a view model, mapped from the matching specification part if there is
                // one and from the setting otherwise, while the factory always receives the
                // setting. With settings A and B and specification part B, A maps from its setting
                // and B from the specification. A null settings list adds nothing.
                SystemParts.AddRange(PSCRSettings.GetSystemParts(SettingName.SystemDefinition, SettingType.General, CurrentCertificate.Device.Model)
                    ?.GroupJoin(CurrentCertificate.Specification.SystemDefinition?.SystemParts ?? Enumerable.Empty<SystemPartBase>(), settPart => settPart.Name, specPart => specPart.Name, (settPart, parts) => new { settPart, parts })
                    .SelectMany(b => b.parts.DefaultIfEmpty(), (b, specPart) => new { Setting = b.settPart, Specification = specPart })
                    .Select(part => part.Specification == null ? _mapper.Map<SystemPart, SystemPartVM>(part.Setting, _screenChildFactory.CreateSystemPart(this, part.Setting))
                                    : _mapper.Map<SystemPartBase, SystemPartVM>(part.Specification, _screenChildFactory.CreateSystemPart(this, part.Setting))) ?? Enumerable.Empty<SystemPartVM>());
            }
            else
            {
                SystemParts.AddRange(PSCRSettings.GetSystemParts(SettingName.SystemDefinition, SettingType.General, CurrentCertificate.Device.Model)
                    ?.Select(si => _mapper.Map<SystemPart, SystemPartVM>(si, _screenChildFactory.CreateSystemPart(this, si))) ?? Enumerable.Empty<SystemPartVM>());
            }

            // Parts are initialized only after the whole list is built.
            foreach (var sp in SystemParts)
            {
                sp.InitializeViewModel();
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return SystemParts.SelectMany(sp => sp.Messages);
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            var systemDefinition = _certificateDataFactory.CreateSystemDefinitionFor_2800SI();
            // The mapped data object replaces the certificate's existing system-definition data.
            CurrentCertificate.SystemDefinitionData = _mapper.Map<SystemDefinition_2800SI_VM, SystemDefinitionData_2800SI>(this, systemDefinition);
            // The part list is emptied after mapping, so the saved system-definition data holds no
            // parts.
            CurrentCertificate.SystemDefinitionData.SystemParts.Clear();
            // The base save runs only after the certificate has been updated.
            base.ParentSaved(sender, args);
        }

        /// <summary>
        /// False when the root parent is not a CustomerVM.
        /// </summary>
        public bool IsModelValid => (GetRootParent() as CustomerVM)?.IsModelValid ?? false;

        /// <summary>
        /// An empty part list counts as valid.
        /// </summary>
        public override bool IsValid => base.IsValid && SystemParts.All(i => i.IsValid);

        public string AnalyzerLocation
        {
            get => _analyzerLocation;
            set
            {
                // Unchanged values return early, so no change notification is raised.
                if (_analyzerLocation == value) return;
                _analyzerLocation = value;
                RaisePropertyChanged(() => AnalyzerLocation);
            }
        }
    }

    public class SystemDefinition_2800SI_VMValidator : MiraCalBaseValidator<SystemDefinition_2800SI_VM>
    {
        public SystemDefinition_2800SI_VMValidator()
        {
            // The 0 to 100 character limit applies only while the root customer model is valid: a
            // 101-character value fails then and passes otherwise.
            RuleFor(x => x.AnalyzerLocation)
                .Length(0, 100).When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false)
                .WithMessage("RuleMaxLen_AnalyzerLocation");
        }
    }
}
