/*
 * Builds the reference screen of a PCC certificate: system parts grouped by section, plus a
 * comment text whose length is shown against 500 characters. Initialization takes the parts from
 * the reference data a resumed certificate saved, or else from the general Reference settings for
 * the device model, then initializes each group and announces the list. Save maps the screen back
 * into the certificate's reference data and replaces its part list with the model of every part in
 * every group before the base save runs. Validity and messages are gathered from the groups.
 */
using NorreRo.Core;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.PCC.Factories;
using NorreRo.Core.Models;
using System.Linq;
using NorreRo.PCC.LookupFiles;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.PCC.ViewModels.Factories;
using static NorreRo.Core.ViewModels.MiraCalBaseViewModel;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.SystemPart;

namespace NorreRo.PCC.ViewModels.Reference
{
    public class ReferenceVM
        : BaseVM<IPCCCertificate>
    {
        private readonly PRIRONOR.Certificates.PCC.Factories.ICertificateDataFactory _certificateDataFactory;

        private readonly PRIRONOR.TypeMapping.ITypeMapper _mapper;

        private readonly NorreRo.PCC.ViewModels.Factories.IScreenChildFactory _screenChildFactory;

        private string _Comments;

        public ReferenceVM(PRIRONOR.Certificates.PCC.Contracts.IPCCCertificate certificate, PRIRONOR.Certificates.Common.IoC.IProxy proxy, NorreRo.Core.ICertificateNavigation navigation, PRIRONOR.Certificates.Common.Utils.ILanguageInstance language, string screenName, NorreRo.Core.Processes.IDateTimeFormatProvider dateTimeFormatProvider, PRIRONOR.TypeMapping.ITypeMapper mapper, PRIRONOR.Certificates.PCC.Factories.ICertificateDataFactory certificateDataFactory, NorreRo.PCC.ViewModels.Factories.IScreenChildFactory screenChildFactory)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            SystemParts = new ObservableCollection<GroupedSystemPartInfoBaseVM>();
            _mapper = mapper;
            _screenChildFactory = screenChildFactory;
            _certificateDataFactory = certificateDataFactory;

            // Before the screen moves on, the certificate's specification is asked to verify
            // changes against this screen.
            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);

            // The header hides its option control on this screen.
            Header = new HeaderVM(this, ScreenName) { IsOptionVisible = false };
            Footer = new FooterVM(this);
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Clearing first keeps a repeated initialization from adding groups twice. Without a
            // saved reference, parts come from the settings; if GetParts returns null the list
            // stays empty.
            SystemParts.Clear();
            // A resumed certificate rebuilds the screen from the reference it saved.
            if (CurrentCertificate.IsResumed && CurrentCertificate.Reference != null)
            {
                // Fields of the saved reference are mapped onto this view model before its parts
                // are rebuilt.
                _mapper.Map(CurrentCertificate.Reference, this);
                // Each saved part is mapped into a child view model that the factory creates for
                // the Reference setting. The results are grouped by Section, giving one group view
                // model per section.
                SystemParts.AddRange(CurrentCertificate.Reference.SystemParts
                    .Select(si => _mapper.Map<SystemPartInfoBase, SystemPartInfoBaseVM>(si, _screenChildFactory.CreateSystemPart(this, si, SettingName.Reference)))
                    .GroupBy(sp => sp.Section)
                    .Select(grp => _screenChildFactory.CreateSystemPartGroup(this, grp.Key, grp)));
            }
            else
            SystemParts.AddRange(
                PCCSettings.GetParts(SettingName.Reference, SettingType.General, CurrentCertificate.Device.Model)?
                    .Select(si => _mapper.Map<Part, SystemPartInfoBaseVM>(si, _screenChildFactory.CreateSystemPart(this, si)))
                    .GroupBy(sp => sp.Section)
                    .Select(grp => _screenChildFactory.CreateSystemPartGroup(this, grp.Key, grp))
                ?? Enumerable.Empty<GroupedSystemPartInfoBaseVM>());

            // Groups are initialized only after the whole list is built.
            foreach (var systemPart in SystemParts)
            {
                systemPart.InitializeViewModel();
            }

            // Bindings to the property itself are told to reread it once every group is ready.
            RaisePropertyChanged("SystemParts");
        }

        public override bool ShouldDisplay()
        {
            // The screen is shown only when the settings list at least one general Reference part
            // for the device model.
            return PCCSettings.GetParts(SettingName.Reference, SettingType.General, CurrentCertificate.Device.Model).Any();
        }

        public override IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            // Flattens the messages of every group into one sequence.
            return SystemParts.SelectMany(sp => sp.Messages);
        }

        protected override void Save()
        {
            // Existing reference data is used as the mapping target. The factory supplies new data
            // only when the certificate has none yet.
            CurrentCertificate.Reference = _mapper.Map<ReferenceVM, ReferenceData>(this, CurrentCertificate.Reference ?? _certificateDataFactory.CreateReferenceData());
            // The saved part list is cleared and refilled rather than merged, so a part no longer
            // on screen does not linger.
            CurrentCertificate.Reference.SystemParts.Clear();
            // Every part of every group is turned back into a model. OfType keeps only
            // SystemPartInfoBase results, dropping nulls and other types.
            CurrentCertificate.Reference.SystemParts.AddRange(
                SystemParts
                    .SelectMany(sp => sp.SystemParts)
                    .Select(sp => sp.ToModel())
                    .OfType<SystemPartInfoBase>());

            // The base save runs only after the reference data is complete.
            base.Save();
        }

        public bool IsCommentsAvailable
        {
            get
            {
                // Matches the model "M300 TRANSMITTER" ignoring case. A null model gives false.
                return CurrentCertificate.Device.Model?.Equals("M300 TRANSMITTER", StringComparison.InvariantCultureIgnoreCase) ?? false;
            }
        }

        public override bool IsValid
        {
            get
            {
                // Both the base and every group must be valid. With no groups, only the base check
                // counts.
                return base.IsValid && SystemParts.All(i => i.IsValid);
            }
        }

        //
        // Summary:
        //     Returns a collection containing system part data that can interact with the WPF
        //     UI layer.
        public ObservableCollection<GroupedSystemPartInfoBaseVM> SystemParts { get; }

        public string Comments
        {
            get
            {
                return this._Comments;
            }
            set
            {
                // Assigning the current value raises no notifications.
                if (value != this._Comments)
                {
                    this._Comments = value;
                    base.RaisePropertyChanged("Comments");
                    // CommentsLength is derived from Comments, so both are announced together.
                    base.RaisePropertyChanged("CommentsLength");
                }
            }
        }

        public string CommentsLength
        {
            get
            {
                // For example, 120 characters give "120/500" and null comments give "0/500".
                return string.Format("{0}/{1}", ((this.Comments != null) ? this.Comments.Length : 0), 500);
            }
        }
    }
}
