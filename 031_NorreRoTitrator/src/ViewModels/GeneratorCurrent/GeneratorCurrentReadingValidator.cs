/*
 * Checks the voltage reading of a generator current row: it must be set whenever the row requires
 * a reading, and a range check against the row's initial voltage reading is reported as a warning.
 */
using FluentValidation;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Titrator.ViewModels.GeneratorCurrent
{
	public class GeneratorCurrentReadingValidator : TitratorReadingValidator<GeneratorCurrentReading>
	{
		public GeneratorCurrentReadingValidator()
		{
			RuleFor(x => x.VoltageReading)
				.Must((vm, p) => p.HasValue || !vm.ReadingRequired())
				.WithMessage(x => Translations["ReadingHustHaveValueValidation"])
				.Must((vm, p) => IsReadingWithinRange(vm.DefaultVoltageReading, p))
				.WithMessage(x => Translations["ReadingShouldBeInValidRange"])
				.WithState(x => MessageType.Warning);
		}
    }
}
