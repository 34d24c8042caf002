/*
 * A child view model of the customer screen holds the 2300NA system-definition values, a list of
 * system-part view models, and a FluentValidation validator for the analyzer location.
 * InitializeViewModel fills the parts from one of three sources: the certificate's saved data when
 * it is resumed, the specification merged with the settings when a specification is in use, or the
 * settings alone. When the parent saves, ParentSaved maps this view model into newly created
 * 2300NA data on the certificate. Validity combines the base check with the validity of every
 * part.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class SystemDefinition_2300NA_VM : BaseChildVM<IPSCRCertificate, CustomerVM>
    {
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;
        private string _analyzerLocation;

        public List<SystemPartVM> SystemParts { get; } = new List<SystemPartVM>();

        public SystemDefinition_2300NA_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, 
            IScreenChildFactory screenChildFactory, CustomerVM parentVm)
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
                // Scalar values are mapped only when the saved data is the 2300NA type. Any other
                // type still supplies its system parts below.
                if (CurrentCertificate.SystemDefinitionData is SystemDefinitionData_2300NA)
                {
                    _mapper.Map(CurrentCertificate.SystemDefinitionData, this);
                }

                // If there is no saved system-definition data, the null-conditional yields null
                // and an empty sequence is added instead.
                this.SystemParts.AddRange(CurrentCertificate.SystemDefinitionData?.SystemParts.Select(si => 
                    _mapper.Map(si, _screenChildFactory.CreateSystemPart(this, si, SettingName.SystemDefinition))) ??
                                          Enumerable.Empty<SystemPartVM>());
            }
            else if (CurrentCertificate.Specification.ShouldUse)
            {
                if (this.CurrentCertificate.Specification.SystemDefinition is SystemDefinitionData_2300NA)
                {
                    _mapper.Map(this.CurrentCertificate.Specification.SystemDefinition, this);
                }

                // GroupJoin followed by SelectMany with DefaultIfEmpty is a left outer join on
                // part name. Every settings part yields a view model built from that setting. The
                // specification's values are mapped onto it when a name matches, otherwise the
                // setting's own values are. For example, settings A and B with a specification
                // holding only B give A from settings and B from the specification. A
                // specification part with no matching setting name is dropped.
                this.SystemParts.AddRange(PSCRSettings
                    .GetSystemParts(SettingName.SystemDefinition, SettingType.General, this.CurrentCertificate.Device.Model)
                    .GroupJoin(this.CurrentCertificate.Specification.SystemDefinition?.SystemParts ?? Enumerable.Empty<SystemPartBase>(), 
                        settPart => settPart.Name, specPart => specPart.Name, (settPart, parts) => new {settPart, parts})
                    .SelectMany(b => b.parts.DefaultIfEmpty(), (b, specPart) => new {Setting = b.settPart, Specification = specPart})
                    .Select(part => part.Specification == null
                        ? this._mapper.Map(part.Setting, this._screenChildFactory.CreateSystemPart(this, part.Setting))
                        : this._mapper.Map(part.Specification, this._screenChildFactory.CreateSystemPart(this, part.Setting))) ??
                    Enumerable.Empty<SystemPartVM>());

            }
            else
            { 
                SystemParts.AddRange(PSCRSettings
                    .GetSystemParts(SettingName.SystemDefinition, SettingType.General, CurrentCertificate.Device.Model)
                    ?.Select(si => _mapper.Map(si, _screenChildFactory.CreateSystemPart(this, si))) ?? Enumerable.Empty<SystemPartVM>());
            }

            // Parts are initialized only after the list is complete, whichever branch filled it.
            foreach (var si in this.SystemParts)
            {
                si.InitializeViewModel();
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Messages are flattened in the order of the parts list.
            return this.SystemParts.SelectMany(sp => sp.Messages);
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            var so2300Na = this._certificateDataFactory.CreateSystemDefinitionFor_2300NA();

            this.CurrentCertificate.SystemDefinitionData =
                this._mapper.Map(this, so2300Na);

            // The parts mapped into the new data are removed before the base save runs.
            this.CurrentCertificate.SystemDefinitionData.SystemParts.Clear();

            base.ParentSaved(sender, args);
        }

        /// <summary>
        /// False whenever the root parent is not a CustomerVM.
        /// </summary>
        public bool IsModelValid => this.GetRootParent() is CustomerVM customerVm && customerVm.IsModelValid;

        /// <summary>
        /// All returns true for an empty parts list, so the base result then decides.
        /// </summary>
        public override bool IsValid => base.IsValid && this.SystemParts.All(i => i.IsValid);

        public string AnalyzerLocation
        {
            get => this._analyzerLocation;
            set
            {
                // Returning on an equal value prevents a change notification when nothing changed.
                if (this._analyzerLocation == value)
                    return;

                this._analyzerLocation = value;
                this.RaisePropertyChanged(() => this.AnalyzerLocation);
            }
        }
    }

    public class SystemDefinition_2300NA_VMValidator : MiraCalBaseValidator<SystemDefinition_2300NA_VM>
    {
        public SystemDefinition_2300NA_VMValidator()
        {
            // The 0 to 100 length rule is checked only while the root CustomerVM reports a valid
            // model. The message is a key, not display text.
            RuleFor(x => x.AnalyzerLocation).Length(0, 100).When(vm => vm.GetRootParent() is CustomerVM customerVm && customerVm.IsModelValid).WithMessage("RuleMaxLen_AnalyzerLocation");
        }
    }
}
