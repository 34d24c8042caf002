/*
 * Validates one radiation reading: it must be present and lie between 0 and 100 inclusive, or the
 * message key RadiationMeasurementReadingValidation is reported.
 */
using FluentValidation;

namespace NorreRo.XrSc.ViewModels.Tests
{
    public class RadiationMeasurementViewModelValidator : XrScReadingValidator<RadiationMeasurementViewModel, RadiationMeasurementsTestViewModel>
    {
        public RadiationMeasurementViewModelValidator()
        {
            RuleFor(x => x.Reading).Must(r => r.HasValue && (r >= 0 && r <= 100)).WithMessage("RadiationMeasurementReadingValidation");
        }
    }
}
