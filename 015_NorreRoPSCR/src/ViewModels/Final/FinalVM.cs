/*
 * Drives the last screen of a PSCR certificate. Initialization stamps a report date. Saving maps
 * the screen's values onto the certificate, sets the option fields, marks the certificate complete
 * and recomputes its checksum. Moving next runs the certificate specification's change check
 * against this view model, and the companion validator requires a report date.
 */
namespace NorreRo.PSCR.ViewModels.Final
{
	using System;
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
	using PRIRONOR.Certificates.Common.Models;
	using PRIRONOR.Certificates.Common.Utils;
	using FluentValidation;
	using PRIRONOR.TypeMapping;

	public class FinalVM : BaseVM<IPSCRCertificate>
	{
		private readonly ITypeMapper _mapper;
		private readonly IScreenChildFactory _screenChildFactory;
		public FinalVM
			(
				IPSCRCertificate certificate,
				IProxy proxy,
				ICertificateNavigation navigation,
				PRIRONOR.Certificates.Common.Utils.ILanguageInstance language,
				string screenName,
				IDateTimeFormatProvider dateTimeFormatProvider,
				ITypeMapper mapper,
				IScreenChildFactory screenChildFactory)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
		{
			_mapper = mapper;
			_screenChildFactory = screenChildFactory;
			this.OnMovingNext += () =>
			{
				CurrentCertificate.Specification.VerifyChanges(this);
			};

			Header = new HeaderVM(this, ScreenName);
			Footer = new FinalFooterVM(this);
		}
		protected override void TranslationsUpdated()
		{
			base.TranslationsUpdated();
			// Confirmation is read from the translation table, so a language change must refresh
			// it or the old text stays on screen.
			RaisePropertyChanged(() => Confirmation);
		}
		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			// Each initialization resets the date to the local current time and replaces any
			// earlier value, so the required-date rule is met by default.
			ReportDate = DateTime.Now;
		}

		public override void SaveAndClose(object obj)
		{
			// The base save-and-close runs only when CanSaveAndClose allows it; otherwise the call
			// does nothing.
			if (this.CanSaveAndClose(obj)) 
				base.SaveAndClose(obj);
		}

		public override IEnumerable<Core.Models.Message> GetChildMessages()
		{
			// This screen holds no child screens, so it adds no messages to the combined list.
			return
				Enumerable.Empty<Core.Models.Message>();
				
		}

		protected override void Save()
		{
			base.Save();
			_mapper.Map(this, CurrentCertificate);
			CurrentCertificate.CurrentOption = Options.Option1;
			CurrentCertificate.OptionsPerformed = UniqueOption.Option1;
			CurrentCertificate.Complete = true;
			// The checksum is taken last from the serialized certificate, so it covers the mapped
			// values and the flags set just above. Changing a field after this line would leave it
			// stale.
			CurrentCertificate.Checksum = CurrentCertificate.Serialize().CalculateChecksum();
		}

		public string Confirmation
		{
			get
			{
				// The key is built from the device model with spaces removed and upper-cased, so
				// "Ab 12" gives "Label_Confirm_AB12". A model without a translation shows an empty
				// confirmation instead of throwing.
				if (!Translations.ContainsKey("Label_Confirm_" + CurrentCertificate.Device.Model.Replace(" ", "").ToUpperInvariant()))
					return string.Empty;
				
				return Translations["Label_Confirm_" + CurrentCertificate.Device.Model.Replace(" ", "").ToUpperInvariant()];
			}
		}



		public override bool IsFinalViewModel
		{
			get
			{
				return true;
			}
		}

		public DateTime? ReportDate
		{
			get
			{
				return _reportDate;
			}

			set
			{
				// Assigning the current value again raises no change notification.
				if (_reportDate == value)
					return;
				
				_reportDate = value;
				RaisePropertyChanged(() => ReportDate);
			}
		}

		#region Fields

		private DateTime? _reportDate;



		#endregion

	}

	public class FinalVMValidator : MiraCalBaseValidator<FinalVM>
	{
		public FinalVMValidator()
		{
			// NotEmpty fails on a null date as well as on the default DateTime, and the message
			// text is a translation key.
			RuleFor(x => x.ReportDate).NotEmpty().WithMessage("RuleReq_ReportDate");
		}
	}
}
