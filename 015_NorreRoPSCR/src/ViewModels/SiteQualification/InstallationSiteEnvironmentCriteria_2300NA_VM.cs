/*
 * Builds and saves the 2300NA installation site environment criteria section as a list of option
 * child view models plus a free-text comment. On initialization the list comes from the stored
 * certificate data when the certificate is resumed, or otherwise from the options configured for
 * the device model; each child is then initialized. When the parent screen saves, ParentSaved
 * writes a new 2300NA data object onto the certificate with one option record per child. The
 * validator caps Comments at 500 characters, the same limit shown by CommentsLength.
 */
using System.Collections.Generic;
using System.Linq;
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
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteEnvironmentCriteriaData;
using PRIRONOR.TypeMapping;
using FluentValidation;

namespace NorreRo.PSCR.ViewModels.SiteQualification
{
    public class InstallationSiteEnvironmentCriteria_2300NA_VM : BaseChildVM<IPSCRCertificate, SiteQualificationVM>
    {        
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

        public List<OptionInfoVM> SiteEnvironmentCriteria { get; set; } = new List<OptionInfoVM>();

        public InstallationSiteEnvironmentCriteria_2300NA_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory, SiteQualificationVM parentVm) 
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
                // Only the 2300NA variant is mapped onto this view model, while the option list
                // below is rebuilt from whatever variant is stored.
                if (CurrentCertificate.SiteQualificationData?.InstallationSiteEnvironmentCriteriaData is InstallationSiteEnvironmentCriteriaData_2300NA)
                    _mapper.Map(CurrentCertificate.SiteQualificationData?.InstallationSiteEnvironmentCriteriaData, this);

                // A null site qualification data or environment data falls back to an empty
                // sequence, leaving the list empty.
                SiteEnvironmentCriteria.AddRange(CurrentCertificate.SiteQualificationData?.InstallationSiteEnvironmentCriteriaData?.SiteEnvironmentCriteria.Select(si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si, SettingName.InstallationSiteEnvironmentCriteria))) ?? Enumerable.Empty<OptionInfoVM>());
            }
            else
            {
                // A new certificate uses the general InstallationSiteEnvironmentCriteria options
                // for the device model; a null result falls back to an empty sequence.
                SiteEnvironmentCriteria.AddRange(PSCRSettings.GetOptions(SettingName.InstallationSiteEnvironmentCriteria, SettingType.General, CurrentCertificate.Device.Model)?.Select(si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si))) ?? Enumerable.Empty<OptionInfoVM>());
            }

            // Children are initialized only once the full list has been assembled.
            foreach (var screenSiteCriteria in SiteEnvironmentCriteria)
                screenSiteCriteria.InitializeViewModel();
        }

        public override IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            // Messages are flattened from all children in list order; an empty list yields no
            // messages.
            return SiteEnvironmentCriteria.SelectMany(si => si.Messages);
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            var screenData = _certificateDataFactory.CreateInstallationSiteEnvironmentCriteriaDataFor_2300NA();
            // A new data object replaces the stored one on every save.
            CurrentCertificate.SiteQualificationData.InstallationSiteEnvironmentCriteriaData = _mapper.Map<InstallationSiteEnvironmentCriteria_2300NA_VM, InstallationSiteEnvironmentCriteriaData_2300NA>(this, screenData);
            // Clearing removes anything the mapping put in the list, so it ends up with exactly
            // one record per current child.
            CurrentCertificate.SiteQualificationData.InstallationSiteEnvironmentCriteriaData.SiteEnvironmentCriteria.Clear();
            CurrentCertificate.SiteQualificationData.InstallationSiteEnvironmentCriteriaData.SiteEnvironmentCriteria
                .AddRange(SiteEnvironmentCriteria.Select(si => _mapper.Map(si, _certificateDataFactory.CreateOptionInfo())));

            // The base handler runs after the certificate data has been updated.
            base.ParentSaved(sender, args);
        }

        #region properties

        public bool IsOptionsHeaderVisible => false;
        public bool IsEnvironmentSiteCriteria => SiteEnvironmentCriteria?.Any() == true;
        public bool IsCommentsVisible => SiteEnvironmentCriteria?.Any(sc => sc.IsCommentsVisible) == true;
        /// <summary>
        /// With no children, All returns true and only the base check decides validity.
        /// </summary>
        public override bool IsValid => base.IsValid && SiteEnvironmentCriteria.All(si => si.IsValid);

        private string _comments;
        public string Comments
        {
            get { return _comments; }
            set
            {
                // The equality guard skips both notifications when the value does not change.
                if (_comments == value) return;
                _comments = value;
                RaisePropertyChanged(() => Comments);
                // CommentsLength is computed from Comments, so it must be re-announced whenever
                // Comments changes.
                RaisePropertyChanged(() => CommentsLength);
            }
        }

        /// <summary>
        /// A null or empty comment shows "0/500", and a 42-character comment shows "42/500"; the
        /// 500 here must match the validator's limit.
        /// </summary>
        public string CommentsLength => $"{(string.IsNullOrEmpty(Comments) ? 0 : Comments.Length)}/{500}";
        #endregion
    }

    public class InstallationSiteEnvironmentCriteria_2300NA_VMValidator : MiraCalBaseValidator<InstallationSiteEnvironmentCriteria_2300NA_VM>
    {
        public InstallationSiteEnvironmentCriteria_2300NA_VMValidator()
        {
            // Allows 0 to 500 characters and reports the RuleMaxLen500_Comments message key when
            // the comment is longer.
            RuleFor(x => x.Comments)
                .Length(0, 500)
                .WithMessage("RuleMaxLen500_Comments");
        }
    }
}
