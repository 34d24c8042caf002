/*
 * Acts as a child view model of the site qualification screen that holds a list of site criterion
 * options and a free-text comment for a certificate. On initialization it either rebuilds the
 * criteria from data already stored on a resumed certificate or creates them from the configured
 * options for the device model, then initializes each one. When the parent screen saves, it writes
 * a newly created data object onto the certificate, carrying the mapped view-model values and one
 * option record per criterion. Its validity and messages combine its own state with those of every
 * criterion.
 */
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
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData;
using PRIRONOR.TypeMapping;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.PSCR.ViewModels.SiteQualification
{
    public class InstallationSiteCriteria_3000CS_VM : BaseChildVM<IPSCRCertificate, SiteQualificationVM>
    {
        /// <summary>
        /// Copies values between stored certificate data and this view model in both directions,
        /// both for the whole object and for each single criterion.
        /// </summary>
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// Backing field for Comments; it stays null until set, which CommentsLength counts as zero
        /// characters.
        /// </summary>
        private string _comments;

        /// <summary>
        /// Criterion view models shown on the screen; filled by InitializeViewModel and later read
        /// by ParentSaved, IsValid, GetChildMessages and the visibility properties.
        /// </summary>
        public List<OptionInfoVM> SiteCriteria { get; set; } = new List<OptionInfoVM>();

        public InstallationSiteCriteria_3000CS_VM(IPSCRCertificate certificate, IProxy proxy,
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
            // SectionDescription is computed from Translations and has no setter, so it has to be
            // re-announced here for a bound label to show the new language.
            RaisePropertyChanged("SectionDescription");
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // A resumed certificate restores the criteria saved earlier; a new one starts from the
            // configured option list for the device model.
            if (CurrentCertificate.IsResumed)
            {
                // The whole-object mapping runs only when the stored data is of the 3000CS type;
                // otherwise its other values are ignored, while the criteria below are still
                // copied.
                if (CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData is InstallationSiteCriteriaData_3000CS)
                {
                    _mapper.Map(CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData, this);
                }

                // Each stored option becomes a view model created by the factory with this screen
                // as owner and then filled by the mapper; when the site qualification data or its
                // criteria data is null, nothing is added.
                SiteCriteria.AddRange(CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData?
                                                        .SiteCriteria.Select(
                                                         si => _mapper.Map<OptionInfo, OptionInfoVM>(si,
                                                                                                     _screenChildFactory
                                                                                                         .CreateOptionInfo
                                                                                                         (this,
                                                                                                          si,
                                                                                                          SettingName
                                                                                                              .InstallationSiteCriteria))) ?? Enumerable.Empty<OptionInfoVM>());
            }
            else
            {
                // Options come from the general settings for the device model; a null result from
                // the lookup leaves the list empty.
                SiteCriteria.AddRange(PSCRSettings.GetOptions(SettingName.InstallationSiteCriteria, SettingType.General, CurrentCertificate.Device.Model)
                                                  ?.Select(
                                                      si =>
                                                      _mapper.Map<ModelOption, OptionInfoVM>(si,
                                                                                                  _screenChildFactory.CreateOptionInfo(this,
                                                                                                                                            si))) ?? Enumerable.Empty<OptionInfoVM>());
            }

            // Criteria are initialized only after the whole list is built, whichever branch filled
            // it.
            foreach (OptionInfoVM si in SiteCriteria)
            {
                si.InitializeViewModel();
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Flattens the messages of all criteria into one sequence; an empty list yields no
            // messages.
            return SiteCriteria.SelectMany(si => si.Messages);
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            // A new data object is created on every save and replaces the stored one by reference
            // instead of updating it in place.
            var data = _certificateDataFactory.CreateInstallationSiteCriteriaDataFor_3000CS();
            CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData = _mapper.Map(this, data);
            // Clearing first means the list ends up holding only the records built on the next
            // line, whatever the mapping step may have put there.
            CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData.SiteCriteria.Clear();
            // Each criterion is mapped onto its own new OptionInfo from the factory, keeping the
            // on-screen order.
            CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData.SiteCriteria.AddRange(SiteCriteria.Select(si => _mapper.Map<OptionInfoVM, OptionInfo>(si, _certificateDataFactory.CreateOptionInfo())));

            // The base handler runs last, after the certificate already holds the new data.
            base.ParentSaved(sender, args);
        }

        /// <summary>
        /// Looked up on every read, so it always reflects the current language.
        /// </summary>
        public string SectionDescription => Translations["Label_InstallationSiteCriteria"];

        /// <summary>
        /// Constant false, so anything bound to it keeps the options header hidden on this screen.
        /// </summary>
        public bool IsOptionsHeaderVisible => false;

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
            // Valid only if the base check passes and every criterion is valid; an empty criteria
            // list does not block validity.
            get { return base.IsValid && SiteCriteria.All(si => si.IsValid); }
        }

        public string Comments
        {
            get { return _comments; }
            set
            {
                // Skips the assignment and both notifications when the value is unchanged.
                if (_comments == value) return;

                _comments = value;
                RaisePropertyChanged(() => Comments);
                // CommentsLength is derived from Comments, so it is re-announced alongside it to
                // keep the counter in step.
                RaisePropertyChanged(() => CommentsLength);
            }
        }

        /// <summary>
        /// Formats the character count against the 100-character limit enforced by the matching
        /// validator; for example "abc" gives 3/100, and null or empty gives 0/100.
        /// </summary>
        public string CommentsLength => $"{(!string.IsNullOrEmpty(Comments) ? Comments.Length : 0)}/{100}";
    }
}
