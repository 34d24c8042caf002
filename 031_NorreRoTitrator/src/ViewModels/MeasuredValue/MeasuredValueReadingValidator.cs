/*
 * Requires both the reference and series values of a measured-value reading, reporting
 * RuleReferenceBuretteReq or RuleSeriesBuretteReq when either is null.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Titrator.ViewModels.MeasuredValue
{
    public class MeasuredValueReadingValidator : BaseValidator<MeasuredValueReadingVM>
    {
        public MeasuredValueReadingValidator()
        {
            RuleFor(x => x.ReferenceValue).NotNull().WithMessage("RuleReferenceBuretteReq");
            RuleFor(x => x.SeriesValue).NotNull().WithMessage("RuleSeriesBuretteReq");
        }

    }
}
