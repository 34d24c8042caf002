/*
 * Represents a single system part within a section. Name and Section are change-notifying
 * properties, and each has a description looked up in the translations under "Label_" plus its
 * value. RowVisualization and UseAnalyzerLocation are plain flags. Any group that contains the
 * part reads UseAnalyzerLocation.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Converters;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core.Common;
using NorreRo.PPM.LookupFiles;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartInfoBaseVM : BaseChildVM<IPPMCertificate, BaseVM<IPPMCertificate>>
    {
        protected readonly ITypeMapper _mapper;
        protected readonly ICertificateDataFactory _certificateDataFactory;
        private string _name;
        private string _section;

        public SystemPartInfoBaseVM(
            IPPMCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory,
            BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
        }

        /// <summary>
        /// Both descriptions are built from the translations, so both are re-raised when the
        /// translations update.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();

            RaisePropertyChanged("NameDescription");
            RaisePropertyChanged("SectionDescription");
        }
        /// <summary>
        /// These auto-properties raise no change notification, so bindings see only the value
        /// present when they first read it.
        /// </summary>
        public bool RowVisualization { get; set; }
        public bool UseAnalyzerLocation { get; set; }

        /// <summary>
        /// For Name "Pump", this reads key "Label_Pump"; if that key is absent, it returns an empty
        /// string rather than throwing.
        /// </summary>
        public string NameDescription
        {
            get
            {
                if (!Translations.ContainsKey("Label_" + Name))
                    return string.Empty;
                return Translations["Label_" + Name];
            }
        }

        public string Name
        {
            get { return _name; }
            // Returns early on an equal value; otherwise it also raises NameDescription, which is
            // derived from Name.
            set
            {
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged("Name");
                RaisePropertyChanged("NameDescription");
            }
        }
        
        /// <summary>
        /// Uses the same "Label_" plus value lookup as NameDescription, keyed on Section.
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
            // A changed value raises both Section and SectionDescription, so the derived label
            // stays in step.
            set
            {
                if (_section == value)
                    return;
                _section = value;
                RaisePropertyChanged("Section");
                RaisePropertyChanged("SectionDescription");
            }
        }
    }

    /// <summary>
    /// No rules are added, so only the base validator's checks apply.
    /// </summary>
    public class SystemPartInfoBaseVMValidator : MiraCalBaseValidator<SystemPartInfoBaseVM>
    {
        public SystemPartInfoBaseVMValidator()
        {
        }
    }   
}
