/*
 * Builds and saves the GPRO500 installation site criteria section of the site qualification screen
 * as a list of option child view models. InitializeViewModel fills SiteCriteria either from the
 * certificate's stored data, when it is resumed, or from the configured options for the device
 * model, and then initializes each child. When the parent screen saves, ParentSaved writes a new
 * GPRO500 data object back onto the certificate. Validity and messages are gathered from the
 * children.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.Core;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.SiteQualification
{
    public class InstallationSiteCriteria_GPRO500_VM : BaseChildVM<IPSCRCertificate, SiteQualificationVM>
    {        
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

        public List<OptionInfoVM> SiteCriteria { get; set; } = new List<OptionInfoVM>();

        public InstallationSiteCriteria_GPRO500_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory, SiteQualificationVM parentVm) 
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;            
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }

        /// <summary>
        /// SectionDescription is read from Translations and has no setter to raise notifications,
        /// so it is re-announced here for bound views to show the new language.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            RaisePropertyChanged(nameof(SectionDescription));
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            if (CurrentCertificate.IsResumed)
            {
                // The mapping onto this view model runs only when the stored data is the GPRO500
                // variant, but the option list below is rebuilt from whatever variant is stored.
                if (CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData is InstallationSiteCriteriaData_GPRO500)
                    _mapper.Map(CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData, this);

                // If the site qualification data or its criteria data is null, the
                // null-conditional chain yields null and the empty fallback leaves SiteCriteria
                // empty.
                SiteCriteria.AddRange(CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData?.SiteCriteria.Select(si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si, SettingName.InstallationSiteCriteria))) ?? Enumerable.Empty<OptionInfoVM>());
            }
            else
            {
                // A new certificate starts from the general InstallationSiteCriteria options
                // configured for the device model; a null result falls back to an empty sequence.
                SiteCriteria.AddRange(PSCRSettings.GetOptions(SettingName.InstallationSiteCriteria, SettingType.General, CurrentCertificate.Device.Model)?.Select(si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si))) ?? Enumerable.Empty<OptionInfoVM>());
            }

            // Children are initialized only after the whole list is built, on either path.
            foreach (var screenSiteCriteria in SiteCriteria)
                screenSiteCriteria.InitializeViewModel();
        }

        public override IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            return SiteCriteria.SelectMany(si => si.Messages);
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            var screenData = _certificateDataFactory.CreateInstallationSiteCriteriaDataFor_GPRO500();
            // A fresh data object is created on every save and replaces the certificate's previous
            // criteria data.
            CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData = _mapper.Map<InstallationSiteCriteria_GPRO500_VM, InstallationSiteCriteriaData_GPRO500>(this, screenData);
            // Clearing discards anything the mapping above placed in the list, so afterwards it
            // holds exactly one option record per current child; three children give three
            // records.
            CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData.SiteCriteria.Clear();
            CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData.SiteCriteria
                .AddRange(SiteCriteria.Select(si => _mapper.Map(si, _certificateDataFactory.CreateOptionInfo())));

            // The base handler runs only after the certificate data has been written.
            base.ParentSaved(sender, args);
        }

        #region properties


        public string SectionDescription => Translations["Label_InstallationSiteCriteria"];
        public bool IsOptionsHeaderVisible => true;
        public bool IsSiteCriteria => SiteCriteria?.Any() == true;
        public bool IsCommentsVisible => SiteCriteria?.Any(sc => sc.IsCommentsVisible) == true;
        /// <summary>
        /// An empty SiteCriteria makes All return true, so validity then rests on the base check
        /// alone.
        /// </summary>
        public override bool IsValid => base.IsValid && SiteCriteria.All(si => si.IsValid);
        #endregion
    }

    /// <summary>
    /// Declares no rules of its own beyond what MiraCalBaseValidator supplies.
    /// </summary>
    public class InstallationSiteCriteria_GPRO500_VMValidator : MiraCalBaseValidator<InstallationSiteCriteria_GPRO500_VM>
    {

    }
}
