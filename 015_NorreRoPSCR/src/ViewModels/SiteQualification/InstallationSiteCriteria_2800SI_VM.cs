/*
 * Mirrors the 2300NA view model for the 2800SI data variant and follows the same flow. Options are
 * loaded from a resumed certificate or from device-model settings and then initialized. On the
 * parent's save, a fresh 2800SI data object receives the mapped fields and a rebuilt criteria
 * list. Validity and messages combine this view model's state with each option's, and Comments is
 * limited to 100 characters.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Models;
using ISFS.WPF.Core.DataModels;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Processes;
using NorreRo.Core.Common;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData;
using PRIRONOR.Certificates.PSCR.Models.Specification;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;

namespace NorreRo.PSCR.ViewModels.SiteQualification
{
	public class InstallationSiteCriteria_2800SI_VM : BaseChildVM<IPSCRCertificate, SiteQualificationVM>
	{
		private readonly ITypeMapper _mapper;
		private readonly ICertificateDataFactory _certificateDataFactory;
		private readonly IScreenChildFactory _screenChildFactory;

		// Backing fields
		private string _comments;

		// Properties
		public List<OptionInfoVM> SiteCriteria { get; set; } = new List<OptionInfoVM>();

		public InstallationSiteCriteria_2800SI_VM(
			IPSCRCertificate certificate,
			IProxy proxy,
			ICertificateNavigation navigation,
			ILanguageInstance language,
			string screenName,
			IDateTimeFormatProvider dateTimeFormatProvider,
			ITypeMapper mapper,
			ICertificateDataFactory certificateDataFactory,
			IScreenChildFactory screenChildFactory,
			SiteQualificationVM parentVm
		)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
		{
			_mapper = mapper;
			_certificateDataFactory = certificateDataFactory;
			_screenChildFactory = screenChildFactory;
		}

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
				// Comments and other scalar fields come back only from 2800SI data, but the
				// criteria list below is restored regardless of the saved data type.
				if (CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData is InstallationSiteCriteriaData_2800SI)
				{
					_mapper.Map(CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData, this);
				}

				// A null site qualification data or criteria data yields an empty sequence through
				// ??, so no options are added.
				SiteCriteria.AddRange(CurrentCertificate.SiteQualificationData?.InstallationSiteCriteriaData?.SiteCriteria.Select(si => _mapper.Map<OptionInfo, OptionInfoVM>(si, _screenChildFactory.CreateOptionInfo(this, si, SettingName.InstallationSiteCriteria))) ?? Enumerable.Empty<OptionInfoVM>());
			}
			else
			{
				// Settings are keyed by setting name, general type and device model, and a null
				// result adds nothing.
				SiteCriteria.AddRange(PSCRSettings.GetOptions(SettingName.InstallationSiteCriteria, SettingType.General, CurrentCertificate.Device.Model)?.Select(si => _mapper.Map<ModelOption, OptionInfoVM>(si, _screenChildFactory.CreateOptionInfo(this, si))) ?? Enumerable.Empty<OptionInfoVM>());
			}

			// Children are initialized after the list is filled, whichever source supplied them.
			foreach (var si in SiteCriteria)
			{
				si.InitializeViewModel();
			}
		}

		public override IEnumerable<Message> GetChildMessages()
		{
			return SiteCriteria.SelectMany(si => si.Messages);
		}

		protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
		{
			InstallationSiteCriteriaData_2800SI data = _certificateDataFactory.CreateInstallationSiteCriteriaDataFor_2800SI();

			// The certificate's criteria data is swapped for the newly created object on every
			// save.
			CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData = _mapper.Map<InstallationSiteCriteria_2800SI_VM, InstallationSiteCriteriaData_2800SI>(this, data);
			// Cleared so the saved list ends up with one freshly created OptionInfo per current
			// option and no leftovers from the mapping.
			CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData.SiteCriteria.Clear();
			CurrentCertificate.SiteQualificationData.InstallationSiteCriteriaData.SiteCriteria.AddRange(SiteCriteria.Select(si => _mapper.Map<OptionInfoVM, OptionInfo>(si, _certificateDataFactory.CreateOptionInfo())));

			// Called last so the base sees the updated certificate data.
			base.ParentSaved(sender, args);
		}

		// Properties
		public string SectionDescription => Translations["Label_InstallationSiteCriteria"];

		public bool IsOptionsHeaderVisible => false;

		public bool IsSiteCriteria => SiteCriteria?.Any() ?? false;

		public bool IsCommentsVisible => SiteCriteria?.Any(sc => sc.IsCommentsVisible) ?? false;

		/// <summary>
		/// True when the base is valid and every option is valid, which includes the case of no
		/// options.
		/// </summary>
		public override bool IsValid => base.IsValid && SiteCriteria.All(si => si.IsValid);

		public string Comments
		{
			get => _comments;
			set
			{
				if (_comments == value) return;

				_comments = value;

				RaisePropertyChanged(() => Comments);
				// CommentsLength is derived from Comments, so its binding must be notified as
				// well.
				RaisePropertyChanged(() => CommentsLength);
			}
		}

		/// <summary>
		/// A 7-character comment shows "7/100", and null or empty shows "0/100".
		/// </summary>
		public string CommentsLength => $"{(!string.IsNullOrEmpty(Comments) ? Comments.Length : 0)}/{100}";
	}

	public class InstallationSiteCriteria_2800SI_VMValidator : MiraCalBaseValidator<InstallationSiteCriteria_2800SI_VM>
	{
		public InstallationSiteCriteria_2800SI_VMValidator()
		{
			// Null is accepted by the Length rule, so only comments over 100 characters fail.
			this.RuleFor(x => x.Comments).Length(0, 100).WithMessage("RuleMaxLen100_Comments");
		}
	}
}
