/*
 * Adds Voltage2 rules to the shared reading rules: Voltage2 must have a value, and, as an error,
 * it must lie within range of the unrounded DefaultVoltage2.
 */
using FluentValidation;

namespace NorreRo.Titrator.ViewModels.PhSensorInput
{
    public class PhSensorInputReadingValidator
        : TitratorReadingValidator<PhSensorInputReading>
    {
        public PhSensorInputReadingValidator()
        {
            RuleFor(x => x.Voltage2).Must((vm, p) => p.HasValue).WithMessage("ReadingHustHaveValueValidation")
                .Must((vm, p) => IsReadingWithinRange(vm.DefaultVoltage2, p))
                .WithState(x => NorreRo.Core.Models.MessageType.Error)
                .WithMessage("ReadingShouldBeInValidRange");
        }
    }
}
