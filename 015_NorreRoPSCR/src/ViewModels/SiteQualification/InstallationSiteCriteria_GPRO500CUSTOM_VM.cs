/*
 * Acts as a child view model of the site qualification screen that manages a list of site
 * criterion options for a certificate, with no comment field of its own. Initialization restores
 * the criteria from a resumed certificate's stored data, or builds them from the configured
 * options for the device model, and then initializes each one. On the parent's save it builds a
 * new data object, maps itself onto it and refills its option list from the criteria before the
 * base handler runs. Validity and messages are combined from the view model itself and every
 * criterion.
 */
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData;
using PRIRONOR.TypeMapping;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.PSCR.ViewModels.SiteQualification
{
    public class InstallationSiteCriteria_GPRO500CUSTOM_VM : BaseChildVM<IPSCRCertificate, SiteQualificationVM>
    {
        /// <summary>
        /// Used in both directions: stored data to this view model when loading, and this view
        /// model to new data when saving.
        /// </summary>
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

        /// <summary>
        /// Filled by InitializeViewModel and read back by saving, validation, messages and the
        /// visibility properties.
        /// </summary>
        public List<OptionInfoVM> SiteCriteria { get; set; } = new List<OptionInfoVM>();

        public InstallationSiteCriteria_GPRO500CUSTOM_VM(IPSCRCertificate certificate, IProxy proxy,
                                                  ICertificateNavigation navigation, ILanguageInstance language,
                                                  string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
                                                  ITypeMapper mapper,
                                                  ICertificateDataFactory certificateDataFactory,
                                                  IScreenChildFactory screenChildFactory,
                                                  SiteQualificationVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }

        /// <summary>
        /// Updates the UI Display information when the application language is changed
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            // The description has no setter, so it must be re-announced after a language change
            // for the bound text to update.
            RaisePropertyChanged("SectionDescription");
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Resumed certificates restore their saved criteria; new ones start from the
            // configured option list.
            if (CurrentCertificate.IsResumed)
            {
                // Whole-object values are mapped only from stored data of the GPRO500CUSTOM type;
                // the criteria below are copied whatever the stored type is.
                if (CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData is InstallationSiteCriteriaData_GPRO500CUSTOM)
                {
                    _mapper.Map(CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData, this);
                }

                // Each stored option gets a factory-made view model owned by this screen, which
                // the mapper then fills; if the site qualification data or its criteria data is
                // null, nothing is added.
                SiteCriteria.AddRange(CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData?
                                                        .SiteCriteria.Select(
                                                         si => _mapper.Map<OptionInfo, OptionInfoVM>(si,
                                                                                                     _screenChildFactory
                                                                                                         .CreateOptionInfo
                                                                                                         (this,
                                                                                                          si,
                                                                                                          SettingName
                                                                                                              .InstallationSiteCriteria))) 
                                                                                                              ?? Enumerable.Empty<OptionInfoVM>());
            }
            else
            {
                // Options come from the general settings for the device model; a null lookup
                // result adds nothing.
                SiteCriteria.AddRange(PSCRSettings.GetOptions(SettingName.InstallationSiteCriteria, SettingType.General, CurrentCertificate.Device.Model)
                                                  ?.Select(
                                                      si =>
                                                      _mapper.Map<ModelOption, OptionInfoVM>(si,
                                                                                                  _screenChildFactory.CreateOptionInfo(this,
                                                                                                                                            si))) ?? Enumerable.Empty<OptionInfoVM>());
            }

            // Each criterion is initialized only once the list is complete, for both branches.
            foreach (OptionInfoVM si in SiteCriteria)
            {
                si.InitializeViewModel();
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Merges every criterion's messages into a single sequence.
            return SiteCriteria.SelectMany(si => si.Messages);
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            // A new data object is built on each save and replaces the stored one rather than
            // being updated in place.
            var data = _certificateDataFactory.CreateInstallationSiteCriteriaDataFor_GPRO500CUSTOM();
            CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData = _mapper.Map(this, data);
            // Clearing before adding leaves exactly the records built on the next line, whatever
            // the mapping step put in the list.
            CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData.SiteCriteria.Clear();
            // Every criterion maps onto its own new OptionInfo from the factory, in on-screen
            // order.
            CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData.SiteCriteria.AddRange(SiteCriteria.Select(si => _mapper.Map<OptionInfoVM, OptionInfo>(si, _certificateDataFactory.CreateOptionInfo())));

            // Called last so the base handler sees the certificate with its new data already in
            // place.
            base.ParentSaved(sender, args);
        }

        /// <summary>
        /// Read from Translations each time, so it follows the current language.
        /// </summary>
        public string SectionDescription => Translations["Label_TasksPriorExecution"];

        /// <summary>
        /// Constant true, so anything bound to it always shows the options header on this screen.
        /// </summary>
        public bool IsOptionsHeaderVisible => true;

        /// <summary>
        /// Determines if the site criteria should be displayed
        /// </summary>
        public bool IsSiteCriteria => SiteCriteria?.Any() ?? false;

        /// <summary>
        /// Dtermines if the Comments section is visible
        /// </summary>
        public bool IsCommentsVisible => SiteCriteria?.Any(sc => sc.IsCommentsVisible) ?? false;

        public override bool IsValid
        {
            // Requires the base check and every criterion to be valid; with no criteria, only the
            // base check decides.
            get { return base.IsValid && SiteCriteria.All(si => si.IsValid); }
        }
    }
}
