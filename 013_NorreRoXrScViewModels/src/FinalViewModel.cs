/*
 * Holds the final screen's calibration date, local regulation and remarks. On initialization it
 * fills them from the current certificate. On save it writes them back, marks the certificate
 * complete and serializes it. The validator limits remarks to 500, requires a local regulation of
 * at most 50 characters and keeps the date within the last 30 days.
 */
using PRIRONOR.Certificates.XrSc.Models;
using System;
using ISFS.WPF.Core.DataModels;

namespace NorreRo.XrSc.ViewModels
{
    using NorreRo.Core.Common;
    using NorreRo.Core.Views;
    using NorreRo.Core.ViewModels;
    using FluentValidation;
    using PRIRONOR.Certificates.Common.Utils;

    public class FinalViewModel : XrScBaseViewModel
    {
        private string _remarks;
		private DateTime? _calibrationDate;
	    private string _localRegulation;

        public FinalViewModel(IXrScCertificate certificate, string screenName) : base(certificate,screenName)
        {
            Header = new XrScCertificateHeaderViewModel(this, screenName);
            Footer = new XrScFinalFooterViewModel(this);
        }

	    public override bool IsFinalViewModel => true;

	    public string LocalRegulation
	    {
		    get { return _localRegulation; }
		    set
		    {
			    _localRegulation = value; 
				RaisePropertyChanged(()=>LocalRegulation);
		    }
	    }

	    protected override void Save()
	    {
		    // All four values are copied before Serialize, so the written certificate holds them
		    // together with Complete set to true.
		    CurrentCertificate.CalibrationDate = CalibrationDate;
			CurrentCertificate.Remarks = Remarks;
			CurrentCertificate.Complete = true;
		    CurrentCertificate.LocalRegulation = LocalRegulation;
			CurrentCertificate.Serialize();
	    }

	    public override void InitializeViewModel()
	    {
		    base.InitializeViewModel();
		    // The date is reset to today on every initialization rather than read back from the
		    // certificate.
		    CalibrationDate = DateTime.Today;
			if(CurrentCertificate!=null)
			{
				LocalRegulation = CurrentCertificate.LocalRegulation;
				Remarks = CurrentCertificate.Remarks;
			}
	    }

	    public string Remarks
	    {
        get { return _remarks; }
        set
        {
				_remarks = value;
				RaisePropertyChanged(()=>Remarks);
				// RemarksLength is raised as well, so the character counter refreshes as the text
				// changes.
				RaisePropertyChanged(()=>RemarksLength);
        }
	    }

	    /// <summary>
	    /// Gives a counter such as "12/500" for 12 characters; when IsNotNullOrEmpty is false the
	    /// count is 0, giving "0/500". The validator's rule measures with LengthWithReturns rather
	    /// than Length.
	    /// </summary>
	    public string RemarksLength => string.Format("{0}/{1}", _remarks.IsNotNullOrEmpty() ? _remarks.Length : 0,
		    500);

	    public DateTime? CalibrationDate
	    {
		    get { return _calibrationDate; }
		    set
		    {
				_calibrationDate = value; 
				RaisePropertyChanged(()=>CalibrationDate);
		    }
	    }
    }

	public class FinalViewModelValidator : MiraCalBaseValidator<FinalViewModel>
	{
		public FinalViewModelValidator()
		{
			RuleFor(x => x.Remarks).Must(r => r.LengthWithReturns() <= 500).WithMessage("RemarkLength");

			RuleFor(x => x.LocalRegulation).Must((model, s) => s.Length <= 50).When(x => !string.IsNullOrEmpty(x.LocalRegulation))
				.WithMessage("LocalRegulationLength");

			RuleFor(x => x.LocalRegulation).NotEmpty().WithMessage("LocalRegulationRequired");
			// Example: with today as day D, dates D and D-30 pass, while D-31, D+1 and a null date
			// fail.
			RuleFor(x => x.CalibrationDate).Must(cd => cd.HasValue && cd <= DateTime.Today && cd >= DateTime.Today.AddDays(-30))
				.WithMessage("SCDateRange");
		}
	}
}
