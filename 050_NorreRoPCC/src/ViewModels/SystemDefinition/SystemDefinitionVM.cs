/*
 * Edits a certificate's system definition as a list of system part view models grouped by section,
 * plus three free-text inputs. InitializeViewModel rebuilds the groups either from the saved
 * certificate data, when the certificate is resumed, or from the settings parts for the device
 * model. Save writes the inputs and every part back onto the certificate, then stores a clone as
 * PreviousCopy. HaveChangesBeenMade adds a per-part measurement-unit comparison to the base check.
 * Validity and child messages are gathered from every group.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.LookupFiles;
using NorreRo.PCC.ViewModels.Factories;
using NorreRo.PCC.ViewModels.SystemDefinition.SystemParts;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models.SystemPart;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.SystemDefinition
{
    public class SystemDefinitionVM : BaseVM<IPCCCertificate>
    {
        #region Private variables

        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ITypeMapper _mapper;
        /// <summary>
        /// Creates both the individual part view models and the section groups that wrap them
        /// during initialisation.
        /// </summary>
        private readonly IScreenChildFactory _screenChildFactory;

        #endregion Private variables


        /// <summary>
        /// One entry per distinct Section; Save and HaveChangesBeenMade flatten it with SelectMany
        /// to reach the individual parts.
        /// </summary>
        public ObservableCollection<GroupedSystemPartInfoBaseVM> SystemParts { get; } = new ObservableCollection<GroupedSystemPartInfoBaseVM>();

        protected SystemDefinitionVM()
        {
        }

        public SystemDefinitionVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            _mapper = mapper;
            _screenChildFactory = screenChildFactory;
            _certificateDataFactory = certificateDataFactory;

            // Whenever navigation moves to the next screen, the certificate's specification is
            // handed this view model to verify changes against.
            OnMovingNext += () => { CurrentCertificate.Specification.VerifyChanges(this); };

            Header = new HeaderVM(this, ScreenName) {IsOptionVisible = false};
            Footer = new FooterVM(this);
        }

        protected override void Save()
        {
            // Saving this screen resets the options performed and starts the as-found pass that
            // follows it (its screens store under the current option; the decision starts as-left).
            CurrentCertificate.OptionsPerformed = UniqueOption.None;
            CurrentCertificate.CurrentOption = Options.AsFound;
            // Mapping into the existing SystemDefinition reuses that object; a new one is created
            // only when none exists yet.
            CurrentCertificate.SystemDefinition = _mapper.Map<SystemDefinitionVM, PRIRONOR.Certificates.PCC.Models.SystemDefinitionData>(this,
                CurrentCertificate.SystemDefinition ?? _certificateDataFactory.CreateSystemDefinitionData());

            // Clearing first keeps repeated saves from duplicating parts; OfType drops any ToModel
            // result that is not a SystemPartInfoBase.
            CurrentCertificate.SystemDefinition.SystemParts.Clear();
            CurrentCertificate.SystemDefinition.SystemParts.AddRange(SystemParts.SelectMany(sp => sp.SystemParts)
                .Select<SystemPartInfoBaseVM, object>(sp => sp.ToModel()).OfType<SystemPartInfoBase>());

            base.Save();
            // The clone is taken after base.Save, so it holds the state just saved.
            PreviousCopy = (SystemDefinitionVM)Clone();
        }

        public override bool HaveChangesBeenMade<T>(T copy)
        {
            // A copy that is not a SystemDefinitionVM returns false, discarding the base result.
            var changes = base.HaveChangesBeenMade(copy);
            var copyVm = copy as SystemDefinitionVM;
            if (copyVm == null)
                return false;
            // For each unit-bearing part in the copy, the same-named part here is looked up and
            // its MeasurementUnits compared; copy "Flow" in "l/min" against current "Flow" in
            // "m3/h" flags a change, and a missing match counts as null units.
            changes |= copyVm.SystemParts.SelectMany(g => g.SystemParts).OfType<SystemPartManTagUnitDateVM>().Any(sp => !Equals(SystemParts.SelectMany(g => g.SystemParts).OfType<SystemPartManTagUnitDateVM>().FirstOrDefault(sp2 => sp2.Name == sp.Name)?.MeasurementUnits, sp.MeasurementUnits));
            changes |= copyVm.SystemParts.SelectMany(g => g.SystemParts).OfType<SystemPartManUnitDateVM>().Any(sp => !Equals(SystemParts.SelectMany(g => g.SystemParts).OfType<SystemPartManUnitDateVM>().FirstOrDefault(sp2 => sp2.Name == sp.Name)?.MeasurementUnits, sp.MeasurementUnits));
            return changes;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Clearing makes re-initialisation replace the groups rather than append to them.
            SystemParts.Clear();
            if (CurrentCertificate.IsResumed)
            {
                // Saved values are mapped onto this view model; each saved part then seeds a
                // factory-made part view model before grouping.
                _mapper.Map<PRIRONOR.Certificates.PCC.Models.SystemDefinitionData, SystemDefinitionVM>(CurrentCertificate.SystemDefinition, this);
                // If SystemDefinition is null, the null-conditional chain yields null and the ??
                // adds no groups.
                SystemParts.AddRange(CurrentCertificate.SystemDefinition?.SystemParts.Select(si => _mapper.Map<SystemPartInfoBase, SystemPartInfoBaseVM>(si, _screenChildFactory.CreateSystemPart(this, si, SettingName.SystemDefinition)))
                        .GroupBy(sp => sp.Section)
                        .Select(grp => _screenChildFactory.CreateSystemPartGroup(this, grp.Key, grp)) ?? Enumerable.Empty<GroupedSystemPartInfoBaseVM>());
            }
            else
            {
                // Fresh certificates take their parts from the settings for the device model; a
                // null settings result adds no groups, and GroupBy keeps sections in first-seen
                // order.
                SystemParts.AddRange(PCCSettings.GetParts(SettingName.SystemDefinition, SettingType.General, CurrentCertificate.Device.Model)
                        ?.Select(si => _mapper.Map<Part, SystemPartInfoBaseVM>(si, _screenChildFactory.CreateSystemPart(this, si)))
                        .GroupBy(sp => sp.Section)
                        .Select(grp => _screenChildFactory.CreateSystemPartGroup(this, grp.Key, grp)) ?? Enumerable.Empty<GroupedSystemPartInfoBaseVM>());
            }

            // Groups are initialised only after the whole collection is built.
            foreach (var grouped in SystemParts)
            {
                grouped.InitializeViewModel();
            }
            // One notification for the whole collection follows the rebuild.
            RaisePropertyChanged(nameof(SystemParts));
        }

        /// <summary>
        /// The screen is shown only when the settings list at least one part for the device model.
        /// </summary>
        public override bool ShouldDisplay() => PCCSettings.GetParts(SettingName.SystemDefinition, SettingType.General, CurrentCertificate.Device.Model).Any();

        public override IEnumerable<Message> GetChildMessages()
        {
            return SystemParts.SelectMany(sp => sp.Messages);
        }

        public bool IsSensorLocation => SystemParts.Any(s => s.IsSensorLocation);

        /// <summary>
        /// A model of "toc-200" becomes "TOC-200" and matches; a null model gives false, so the
        /// validator requires nothing.
        /// </summary>
        public bool IsOtherInformation => CurrentCertificate.Device.Model?.ToUpperInvariant().Contains("TOC") ?? false;

        /// <summary>
        /// An empty SystemParts leaves validity to the base check, since All is true on no items.
        /// </summary>
        public override bool IsValid => base.IsValid && SystemParts.All(i => i.IsValid);

        #region Custom Inputs

        private string _GraduatedCylinder;
        /// <summary>
        /// Each setter stores the value and raises a change notification only when it differs,
        /// compared with the default string equality, so setting the same text raises nothing.
        /// </summary>
        public string GraduatedCylinder
        {
            get => _GraduatedCylinder;
            set
            {
                if (!EqualityComparer<string>.Default.Equals(value, _GraduatedCylinder))
                {
                    _GraduatedCylinder = value;
                    RaisePropertyChanged(nameof(GraduatedCylinder));
                }
            }
        }

        private string _Other;
        public string Other
        {
            get => _Other;
            set
            {
                if (!EqualityComparer<string>.Default.Equals(value, _Other))
                {
                    _Other = value;
                    RaisePropertyChanged(nameof(Other));
                }
            }
        }

        private string _SensorLocation;
        public string SensorLocation
        {
            get => _SensorLocation;
            set
            {
                if (!EqualityComparer<string>.Default.Equals(value, _SensorLocation))
                {
                    _SensorLocation = value;
                    RaisePropertyChanged(nameof(SensorLocation));
                }
            }
        }

        #endregion Custom Inputs
    }
}
