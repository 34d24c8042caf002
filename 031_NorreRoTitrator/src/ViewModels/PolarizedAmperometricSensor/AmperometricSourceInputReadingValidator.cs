/*
 * Adds rules for the negative voltage reading to the shared reading rules: a value is required,
 * and, as an error, it must lie within range of DefaultNegativeVoltageReading.
 */
using FluentValidation;

namespace NorreRo.Titrator.ViewModels.PolarizedAmperometricSensor
{
    public class AmperometricSourceInputReadingValidator
        : TitratorReadingValidator<AmperometricSourceInputReading>
    {
        public AmperometricSourceInputReadingValidator()
        {
            RuleFor(x => x.NegativeVoltageReading)
                .Must((vm, p) => p.HasValue)
                .WithMessage("ReadingHustHaveValueValidation")
                .Must((vm, p) => IsReadingWithinRange(vm.DefaultNegativeVoltageReading, p))
                .WithState(x => NorreRo.Core.Models.MessageType.Error)
                .WithMessage("ReadingShouldBeInValidRange");
        }
    }
}
