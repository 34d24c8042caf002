/*
 * Builds the instrument-type step of a certificate's system definition as a list of section
 * groups, each holding part view models. A resumed certificate that already has a saved definition
 * is rebuilt from it; otherwise the parts come from the per-model settings lookup. Each source
 * item is mapped onto a part created by the screen child factory, the parts are grouped by
 * Section, and each group is wrapped by the same factory. Messages and validity are gathered from
 * the groups, and Save writes this view model back into the certificate's SystemDefinition.
 */
using System.Linq;
using System.Collections.Generic;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core.Common;
using NorreRo.PPM.ViewModels.SystemDefinition.SystemParts;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;

namespace NorreRo.PPM.ViewModels.SystemDefinition
{
    public class SystemDefinitionInstrumentTypeVM : BaseVM<IPPMCertificate>
    {
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ITypeMapper _mapper;
        private readonly IScreenChildFactory _screenChildFactory;

        /// <summary>
        /// Stores the mapper and both factories before the header and footer are built, because
        /// InitializeViewModel and Save depend on them.
        /// </summary>
        public SystemDefinitionInstrumentTypeVM(
            IPPMCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory,
            IScreenChildFactory screenChildFactory)
             : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            _mapper = mapper;
            _screenChildFactory = screenChildFactory;
            _certificateDataFactory = certificateDataFactory;

            // Runs the certificate specification's change check with this view model each time the
            // user moves to the next step.
            OnMovingNext += delegate
            {
                CurrentCertificate.Specification.VerifyChanges(this);
            };

            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        /// <summary>
        /// Holds one entry per distinct Section, not one per part, and is filled only by
        /// InitializeViewModel.
        /// </summary>
        public List<GroupedSystemPartInfoBaseVM> SystemParts { get; }= new List<GroupedSystemPartInfoBaseVM>();

        /// <summary>
        /// Calls the base setup first, fills SystemParts from one of two sources, and then
        /// initializes each group, which in turn initializes its own parts.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // A resumed certificate rebuilds parts from its saved system definition; a new one (or one
            // suspended before it) builds them from the per-model settings for this maintenance type.
            if (CurrentCertificate.IsResumed && CurrentCertificate.SystemDefinition != null)
            {
                // Copies the saved definition's fields onto this view model before the parts are
                // rebuilt from its InstrumentType list.
                _mapper.Map(CurrentCertificate.SystemDefinition, this);

                // If SystemDefinition is null the chain yields null and the fallback adds no
                // groups; a null InstrumentType list is not covered by that fallback.
                SystemParts.AddRange(CurrentCertificate.SystemDefinition?.InstrumentType
                    .Select(si => _mapper.Map<SystemPartInfoBase, SystemPartInfoBaseVM>(si, _screenChildFactory.CreateSystemPart(this, si, SettingName.SystemDefinition_InstrumentType)))
                    .GroupBy(sp => sp.Section)
                    .Select(grp => _screenChildFactory.CreateSystemPartGroup(this, grp.Key, grp)) ?? Enumerable.Empty<GroupedSystemPartInfoBaseVM>());
            }
            else
            {
                // Unlike the resumed branch, the factory gets no setting name here, and a null
                // settings result falls back to an empty sequence.
                SystemParts.AddRange(PPMSettings.GetSystemParts(
                    SettingName.SystemDefinition_InstrumentType,
                    SettingType.General,
                    CurrentCertificate.Device.Model,
                    CurrentCertificate.Customer.MaintenanceType)
                    ?.Select(si => _mapper.Map<SystemPart, SystemPartInfoBaseVM>(si, _screenChildFactory.CreateSystemPart(this, si)))
                    .GroupBy(sp => sp.Section)
                    .Select(grp => _screenChildFactory.CreateSystemPartGroup(this, grp.Key, grp)) ?? Enumerable.Empty<GroupedSystemPartInfoBaseVM>());

            }

            foreach (var si in SystemParts)
            {
                si.InitializeViewModel();
            }
        }

        /// <summary>
        /// Flattens every group's Messages into one sequence.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages() => SystemParts.SelectMany(sp => sp.Messages);

        /// <summary>
        /// Depends only on the settings lookup, not on resumed data: the step is shown only when
        /// the model and maintenance type define at least one instrument-type part.
        /// </summary>
        public override bool ShouldDisplay() => PPMSettings.GetSystemParts(SettingName.SystemDefinition_InstrumentType, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType).Any();

        protected override void Save()
        {
            // Maps onto the existing definition when there is one, so fields this view model does
            // not carry stay as they were; otherwise it maps onto a new one from the data factory.
            CurrentCertificate.SystemDefinition = _mapper.Map<SystemDefinitionInstrumentTypeVM, SystemDefinitionData>(this, CurrentCertificate.SystemDefinition ?? _certificateDataFactory.CreateSystemDefinitionData());
            CurrentCertificate.SystemDefinition.InstrumentType.Clear();

            base.Save();
        }

        /// <summary>
        /// Requires the base checks and every group to pass; with no groups, All returns true and
        /// only the base result counts.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (base.IsValid)
                    return SystemParts.All(i => i.IsValid);
                return false;
            }
        }
    }

    /// <summary>
    /// Declares no rules of its own, so validation comes only from the base validator.
    /// </summary>
    public class SystemDefinitionInstrumentTypeVMValidator : MiraCalBaseValidator<SystemDefinitionInstrumentTypeVM>
    {
        public SystemDefinitionInstrumentTypeVMValidator()
        {
        }
    }
}
