/*
 * Represents one section of system parts. It owns a list of part view models, initializes them
 * after itself, and combines their messages, validity and analyzer-location flags. It also exposes
 * translated labels: one chosen by the device model, and one looked up by the Section key.
 * Translation events and the Section setter raise change notifications so that bound labels
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Converters;
using NorreRo.PPM.LookupFiles;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class GroupedSystemPartInfoBaseVM : BaseChildVM<IPPMCertificate, BaseVM<IPPMCertificate>>
    {
        protected readonly ITypeMapper _mapper;
        protected readonly ICertificateDataFactory _certificateDataFactory;
        private string _section;

        public List<SystemPartInfoBaseVM> SystemParts { get; }= new List<SystemPartInfoBaseVM>();

        public GroupedSystemPartInfoBaseVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;

        }

        /// <summary>
        /// Label_Tag reads from Translations, so it must be re-raised whenever the dictionary
        /// changes.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            RaisePropertyChanged("Label_Tag");
        }

        /// <summary>
        /// Re-raised because SectionDescription is derived from the translations.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();

            RaisePropertyChanged("SectionDescription");
        }

        public override IEnumerable<Message> GetChildMessages()
            => SystemParts.SelectMany(sp => sp.Messages);

        /// <summary>
        /// The base setup runs before any child part is initialized.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            foreach (var si in SystemParts)
            {
                si.InitializeViewModel();
            }
        }

        /// <summary>
        /// Matches "HOUSING" anywhere in the upper-cased model name; for example, a model "Gas
        /// Housing X" gets Label_Tag2 and any other model gets Label_Tag.
        /// </summary>
        public string Label_Tag
        {
            get
            {
                if (!CurrentCertificate.Device.Model.ToUpper().Contains("HOUSING"))
                    return Translations["Label_Tag"];
                return Translations["Label_Tag2"];
            }
        }
        
        /// <summary>
        /// Looks up "Label_" plus Section, so Section "Inlet" reads "Label_Inlet"; a missing key
        /// gives an empty string instead of throwing.
        /// </summary>
        public string SectionDescription
        {
            get
            {
                if (!Translations.ContainsKey("Label_" + Section))
                    return string.Empty;
                return Translations["Label_" + Section];
            }
        }

        public string Section
        {
            get { return _section; }
            // Skips notifications when the value is unchanged; otherwise it also raises
            // SectionDescription, because that label is built from Section.
            set
            {
                if (_section == value)
                    return;
                _section = value;
                RaisePropertyChanged("Section");
                RaisePropertyChanged("SectionDescription");
            }
        }

        /// <summary>
        /// True when at least one part sets the flag; a group with no parts gives false.
        /// </summary>
        public bool UseAnalyzerLocation
        {
            get { return SystemParts.Any(sp => sp.UseAnalyzerLocation); }
        }

        /// <summary>
        /// Requires the base checks and every part to pass; an empty group depends only on the base
        /// result.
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
    /// Adds no rules, so only the base validator's checks run.
    /// </summary>
    public class GroupedSystemPartInfoBaseVMValidator : MiraCalBaseValidator<GroupedSystemPartInfoBaseVM>
    {
        public GroupedSystemPartInfoBaseVMValidator()
        {
        }
    }
}
