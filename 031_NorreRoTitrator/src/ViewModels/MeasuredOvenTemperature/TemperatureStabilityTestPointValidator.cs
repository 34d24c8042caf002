/*
 * Validates a stability test point: both display values are required and must stay within fixed
 * ranges, -999 to 999 for the first and -999.9 to 999.9 for the value after time.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Titrator.ViewModels.MeasuredOvenTemperature
{
    public class TemperatureStabilityTestPointValidator : BaseValidator<TemperatureStabilityTestPointVM>
    {
        public TemperatureStabilityTestPointValidator()
        {

            RuleFor(x => x.DisplayValue)
                .NotNull()
                .WithMessage(cfg => LocalizedMessage("RuleStabilityDisplayValueReq"));

            // A null value passes the range rule, so a missing value reports only the required
            // message.
            RuleFor(x => x.DisplayValue)
                .Must(x => (x.HasValue ? ((x >= -999) && (x <= 999)) : true))
                .WithMessage(x => LocalizedMessage("RuleStabilityDisplayValueRange"));

            RuleFor(x => x.DisplayValueAfterTime)
                .NotNull()
                .WithMessage(cfg => LocalizedMessage("RuleStabilityDisplayValueAfterTimeReq"));

            RuleFor(x => x.DisplayValueAfterTime)
                .Must(x => (x.HasValue ? ((x >= -999.9) && (x <= 999.9)) : true))
                .WithMessage(x => LocalizedMessage("RuleStabilityDisplayValueAfterTimeRange"));

        }
    }
}
