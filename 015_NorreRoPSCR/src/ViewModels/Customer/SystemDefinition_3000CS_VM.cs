/*
 * View model for the 3000CS system-definition screen under a customer view model, plus its
 * validator. On initialization it fills its own properties and a list of system-part child view
 * models from one of three sources: resumed certificate data, the certificate's specification, or
 * the general settings for the device model. The children are initialized only after the list is
 * built, and their messages and validity feed into this view model's. When the parent saves, this
 * view model is mapped onto a newly created 3000CS data object that replaces the certificate's
 * system definition.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FluentValidation;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.PSCR;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class SystemDefinition_3000CS_VM : BaseChildVM<IPSCRCertificate, CustomerVM>
    {
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;
        public List<SystemPartVM> SystemParts { get; } = new List<SystemPartVM>();

        public SystemDefinition_3000CS_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory, CustomerVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Resumed data takes priority over the specification. Properties are mapped only when
            // the stored data is the 3000CS type, but parts are loaded from any stored data, and a
            // null SystemDefinitionData yields no parts.
            if (CurrentCertificate.IsResumed)
            {
                if (CurrentCertificate.SystemDefinitionData is SystemDefinitionData_3000CS)
                {
                    _mapper.Map(CurrentCertificate.SystemDefinitionData, this);
                }
                SystemParts.AddRange(CurrentCertificate.SystemDefinitionData?.SystemParts.Select(si => _mapper.Map(si, _screenChildFactory.CreateSystemPart(this, si, SettingName.SystemDefinition))) ?? Enumerable.Empty<SystemPartVM>());
            }
            else if (CurrentCertificate.Specification.ShouldUse)
            {
                if (CurrentCertificate.Specification.SystemDefinition is SystemDefinitionData_3000CS)
                {
                    _mapper.Map(CurrentCertificate.Specification.SystemDefinition, this);
                }
                // Left outer join on part name: every settings part for the device model yields
                // one child, mapped from the same-named specification part when one exists and
                // from the setting otherwise. For example, settings parts A and B with
                // specification part B give A from settings and B from specification;
                // specification parts with no matching setting are not included.
                SystemParts.AddRange((from settPart in
                                PSCRSettings.GetSystemParts(SettingName.SystemDefinition, SettingType.General,
                                    CurrentCertificate.Device.Model)
                            join specPart in (IEnumerable<SystemPartBase>)CurrentCertificate.Specification.SystemDefinition?.SystemParts ?? Enumerable.Empty<SystemPartBase>()
                                on settPart.Name equals specPart.Name into parts
                            from specPart in parts.DefaultIfEmpty()
                            select new {Setting = settPart, Specification = specPart})
                        .Select(part => part.Specification == null ? _mapper.Map(part.Setting, _screenChildFactory.CreateSystemPart(this, part.Setting)) : _mapper.Map(part.Specification, _screenChildFactory.CreateSystemPart(this, part.Setting)))
                        ?? Enumerable.Empty<SystemPartVM>());
            }
            else
            {
                // An empty list results when the settings lookup returns null.
                SystemParts.AddRange(PSCRSettings.GetSystemParts(SettingName.SystemDefinition, SettingType.General, CurrentCertificate.Device.Model)?.Select(si => _mapper.Map(si, _screenChildFactory.CreateSystemPart(this, si))) ?? Enumerable.Empty<SystemPartVM>());
            }

            // Children are initialized only after all of them have been created and mapped.
            foreach (var si in SystemParts)
            {
                si.InitializeViewModel();
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Flattens every child's messages into one sequence for the parent.
            return SystemParts.SelectMany(sp => sp.Messages);
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            var sysDefData = _certificateDataFactory.CreateSystemDefinitionFor_3000CS();
            // The result replaces the certificate's previous system definition object rather than
            // updating it.
            CurrentCertificate.SystemDefinitionData = _mapper.Map(this, sysDefData);
            // After this step the saved data holds no system parts.
            CurrentCertificate.SystemDefinitionData.SystemParts.Clear();
            base.ParentSaved(sender, args);
        }

        /// <summary>
        /// False when the root parent is not a CustomerVM.
        /// </summary>
        public bool IsModelValid => (GetRootParent() as CustomerVM)?.IsModelValid ?? false;

        /// <summary>
        /// Every child must also be valid; an empty SystemParts list adds no restriction.
        /// </summary>
        public override bool IsValid => base.IsValid && SystemParts.All(i => i.IsValid);

        private string _analyzerLocation;
        public string AnalyzerLocation
        {
            get
            {
                return _analyzerLocation;
            }
            set
            {
                // Equal values return early so PropertyChanged is raised only on a real change.
                if (_analyzerLocation == value)
                {
                    return;
                }
                _analyzerLocation = value;
                RaisePropertyChanged(() => AnalyzerLocation);
            }
        }
    }

    public class SystemDefinition_3000CS_VMValidator : MiraCalBaseValidator<SystemDefinition_3000CS_VM>
    {
        public SystemDefinition_3000CS_VMValidator()
        {
            // The 0 to 100 length limit is checked only under the same condition as IsModelValid,
            // so when the root customer model is invalid or absent, any length passes.
            RuleFor(x => x.AnalyzerLocation).Length(0, 100).When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).WithMessage("RuleMaxLen_AnalyzerLocation");
        }
    }
}
