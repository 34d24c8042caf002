/*
 * Edits the site qualification part of a PSCR certificate through two child screens built by the
 * screen child factory: installation site criteria and installation site environment criteria.
 * Initialization readies the base screen, then both children, then copies the certificate's stored
 * site qualification data into this view model. Saving does the reverse by mapping onto a newly
 * created data object that replaces the certificate's one. Validity and messages combine this
 * screen's own with those of both children.
 */
namespace NorreRo.PSCR.ViewModels.SiteQualification
{
	using System.Collections.Generic;
	using System.Linq;
	using Core.Common;
	using Core.Models;
	using Core.ViewModels;
	using PRIRONOR.Certificates.PSCR.Models;
	using Core;
	using Core.Processes;
	using ViewModels;
	using Factories;
	using PRIRONOR.Certificates.Common.IoC;
	using PRIRONOR.Certificates.Common.Utils;
	using FluentValidation;
	using PRIRONOR.TypeMapping;

	public class SiteQualificationVM : BaseVM<IPSCRCertificate>
	{
		private readonly ITypeMapper _mapper;
		private readonly IScreenChildFactory _screenChildFactory;
		private readonly PRIRONOR.Certificates.PSCR.Models.Factories.ICertificateDataFactory _certificateDataFactory;
		public SiteQualificationVM
			(
				IPSCRCertificate certificate,
				IProxy proxy,
				ICertificateNavigation navigation,
				PRIRONOR.Certificates.Common.Utils.ILanguageInstance language,
				string screenName, 
				IDateTimeFormatProvider dateTimeFormatProvider,
				ITypeMapper mapper,
				PRIRONOR.Certificates.PSCR.Models.Factories.ICertificateDataFactory certificateDataFactory,
				IScreenChildFactory screenChildFactory)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
		{
			_mapper = mapper;
			_screenChildFactory = screenChildFactory;
			_certificateDataFactory = certificateDataFactory;
			// Every move to the next screen asks the certificate's specification to check changes
			// against this screen's current values.
			this.OnMovingNext += () =>
			{
				CurrentCertificate.Specification.VerifyChanges(this);
			};

			Header = new HeaderVM(this, ScreenName);
			Footer = new FooterVM(this);
			
			// Both children get this view model as their parent. Later members treat a null child
			// as absent: it adds no messages and never blocks validity.
			InstallationSiteCriteria = _screenChildFactory.CreateInstallationSiteCriteria(this);
			InstallationSiteEnvironmentCriteria = _screenChildFactory.CreateInstallationSiteEnvironmentCriteria(this);
		}

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			
			InstallationSiteCriteria?.InitializeViewModel();
			InstallationSiteEnvironmentCriteria?.InitializeViewModel();

			// Stored data is mapped in only after the base and both children have been
			// initialized.
			_mapper.Map(CurrentCertificate.SiteQualificationData, this);
		}

		public override IEnumerable<Core.Models.Message> GetChildMessages()
		{
			// Union drops duplicate messages across the two children, judged by Message equality,
			// and a null child contributes an empty sequence.
			return
				(Enumerable.Empty<Core.Models.Message>())
				.Union(InstallationSiteCriteria?.Messages ?? Enumerable.Empty<Core.Models.Message>())
				.Union(InstallationSiteEnvironmentCriteria?.Messages ?? Enumerable.Empty<Core.Models.Message>())
				;
		}

		protected override void Save()
		{
			// A fresh data object is built on every save, so the certificate's site qualification
			// data is replaced rather than edited in place. It is assigned before base.Save runs,
			// so the base save sees the new data.
			var siteQualificationData = _certificateDataFactory.CreateSiteQualificationData();
			CurrentCertificate.SiteQualificationData = _mapper.Map(this, siteQualificationData);

			base.Save();
		}

		public override bool IsValid
		{
			get
			{
				// A missing child counts as valid, so only a present child can make the screen
				// invalid.
				return (
					(base.IsValid)
					&& (InstallationSiteCriteria?.IsValid ?? true )
					&& (InstallationSiteEnvironmentCriteria?.IsValid ?? true)
				);
			}
		}


		public BaseVM<IPSCRCertificate> InstallationSiteCriteria
		{
			get
			{
				return _installationSiteCriteria;
			}

			set
			{
				// Assigning the same reference again raises no change notification.
				if (_installationSiteCriteria == value)
					return;
				
				_installationSiteCriteria = value;
				RaisePropertyChanged(()=> InstallationSiteCriteria);
			}
		}

		public BaseVM<IPSCRCertificate> InstallationSiteEnvironmentCriteria
		{
			get
			{
				return _installationSiteEnvironmentCriteria;
			}

			set
			{
				if (_installationSiteEnvironmentCriteria == value)
					return;
				
				_installationSiteEnvironmentCriteria = value;
				RaisePropertyChanged(()=> InstallationSiteEnvironmentCriteria);
			}
		}

		#region Fields

		private BaseVM<IPSCRCertificate> _installationSiteCriteria;
		private BaseVM<IPSCRCertificate> _installationSiteEnvironmentCriteria;



		#endregion

	}

	public class SiteQualificationVMValidator : MiraCalBaseValidator<SiteQualificationVM>
	{
		/// <summary>
		/// Declares no rules of its own for this screen.
		/// </summary>
		public SiteQualificationVMValidator()
		{
			
		}
	}
}
