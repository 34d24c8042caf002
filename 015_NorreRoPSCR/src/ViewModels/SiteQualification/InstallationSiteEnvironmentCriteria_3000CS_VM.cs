/*
 * Drives the 3000CS installation site environment criteria screen under the site qualification
 * view model. When the certificate is resumed, InitializeViewModel restores state from the stored
 * criteria data. Otherwise it builds options from the device model's general settings, and in
 * either case it initializes every option afterwards. ParentSaved writes a new 3000CS criteria
 * data object, holding this view model's values and options, back to the certificate. Validity and
 * messages come from the options as well as the base class, and the comment counter uses the same
 * 500-character limit as the validator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using FluentValidation;
using ISFS.WPF.Core;
using ISFS.WPF.Core.DataModels;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteEnvironmentCriteriaData;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.SiteQualification
{
    public class InstallationSiteEnvironmentCriteria_3000CS_VM : BaseChildVM<IPSCRCertificate, SiteQualificationVM>
    {
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;
        private string _comments;

        /// <summary>
        /// InitializeViewModel only appends to this list, so it must run once per instance to avoid
        /// duplicate options.
        /// </summary>
        public List<OptionInfoVM> SiteEnvironmentCriteria { get; set; } = new List<OptionInfoVM>();

        public InstallationSiteEnvironmentCriteria_3000CS_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory, SiteQualificationVM parentVm)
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
                // The type check guards only the mapping onto this view model; options are still
                // read from stored criteria data of another type.
                if (CurrentCertificate.SiteQualificationData?.InstallationSiteEnvironmentCriteriaData is InstallationSiteEnvironmentCriteriaData_3000CS)
                {
                    _mapper.Map(CurrentCertificate.SiteQualificationData?.InstallationSiteEnvironmentCriteriaData, this);
                }

                // A null SiteQualificationData or criteria data makes the expression null, and ??
                // falls back to an empty sequence instead of throwing.
                SiteEnvironmentCriteria.AddRange(CurrentCertificate.SiteQualificationData?.InstallationSiteEnvironmentCriteriaData?.SiteEnvironmentCriteria.Select(si => _mapper.Map<OptionInfo, OptionInfoVM>(si, _screenChildFactory.CreateOptionInfo(this, si, SettingName.InstallationSiteEnvironmentCriteria))) ?? Enumerable.Empty<OptionInfoVM>());
            }
            else
            {
                // A certificate that is not resumed takes its options from the settings for its
                // device model, with a null result treated as no options.
                SiteEnvironmentCriteria.AddRange(PSCRSettings.GetOptions(SettingName.InstallationSiteEnvironmentCriteria, SettingType.General, CurrentCertificate.Device.Model)
                    ?.Select(si => _mapper.Map<ModelOption, OptionInfoVM>(si, _screenChildFactory.CreateOptionInfo(this, si))) ?? Enumerable.Empty<OptionInfoVM>());
            }

            // Options are initialized only after the whole list has been built.
            foreach (OptionInfoVM si in this.SiteEnvironmentCriteria)
            {
                si.InitializeViewModel();
            }
        }

        public override IEnumerable<NorreRo.Core.Models.Message> GetChildMessages() => this.SiteEnvironmentCriteria.SelectMany(si => si.Messages);

        /// <summary>
        /// Always stores a new 3000CS data object, replacing whatever was there;
        /// SiteQualificationData has no null check here, so it must exist when the parent saves.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            InstallationSiteEnvironmentCriteriaData_3000CS criteriaData = _certificateDataFactory.CreateInstallationSiteEnvironmentCriteriaDataFor_3000CS();
            CurrentCertificate.SiteQualificationData.InstallationSiteEnvironmentCriteriaData = _mapper.Map<InstallationSiteEnvironmentCriteria_3000CS_VM, InstallationSiteEnvironmentCriteriaData_3000CS>(this, criteriaData);
            // Clearing first means the stored list ends up holding exactly the options mapped from
            // SiteEnvironmentCriteria.
            CurrentCertificate.SiteQualificationData.InstallationSiteEnvironmentCriteriaData.SiteEnvironmentCriteria.Clear();
            CurrentCertificate.SiteQualificationData.InstallationSiteEnvironmentCriteriaData.SiteEnvironmentCriteria.AddRange(SiteEnvironmentCriteria.Select(si => _mapper.Map<OptionInfoVM, OptionInfo>(si, _certificateDataFactory.CreateOptionInfo())));

            // Base handling follows the update of the certificate data.
            base.ParentSaved(sender, args);
        }

        public bool IsOptionsHeaderVisible => false;
        public bool IsEnvironmentSiteCriteria => this.SiteEnvironmentCriteria?.Any() == true;
        public bool IsCommentsVisible => this.SiteEnvironmentCriteria?.Any(sc => sc.IsCommentsVisible) == true;
        /// <summary>
        /// An empty option list makes All true, leaving the base result to decide.
        /// </summary>
        public override bool IsValid => base.IsValid && this.SiteEnvironmentCriteria.All(si => si.IsValid);

        public string Comments
        {
            get => _comments;
            set
            {
                // Equal values skip the update and its notifications.
                if (_comments == value)
                    return;

                _comments = value;
                RaisePropertyChanged(() => this.Comments);
                RaisePropertyChanged(() => this.CommentsLength);
            }
        }


        /// <summary>
        /// For example, a 7-character comment shows "7/500", and null shows "0/500".
        /// </summary>
        public string CommentsLength => string.Format("{0}/{1}", !string.IsNullOrEmpty(this.Comments) ? this.Comments.Length : 0, 500);
    }
}
