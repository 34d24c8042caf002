/*
 * FluentValidation rules for the final screen. Remarks may not exceed 500 by LengthWithReturns.
 * The calibration date must be set, no later than today and no earlier than 30 days before today.
 * The next calibration date must be set and later than today.
 */
using System;
using PRIRONOR.Certificates.Common.Utils;
using FluentValidation;
using NorreRo.Core.Common;
using ISFS.WPF.Core;

namespace NorreRo.XrPv.ViewModels
{
    public class FinalViewModelValidator : MiraCalBaseValidator<FinalViewModel>
    {
        public FinalViewModelValidator()
        {
            RuleFor(x => x.Remarks).Must(r => r.LengthWithReturns() <= 500).WithMessage(Str.s("RemarkLength"));
            RuleFor(x => x.CalibrationDate).Must(cd => cd != null && cd <= DateTime.Today && cd >= DateTime.Today.AddDays(-30)).WithMessage(Str.s("PVDateRange"));
            RuleFor(x => x.NextCalibrationDate).Must(ncd => ncd != null && ncd > DateTime.Today).WithMessage(Str.s("PVDueDateRange"));
        }
    }
}
