/*
 * Checks MaximalValue in two ways: a missing value is an error only when the reading is required,
 * and a value failing IsReadingWithinRange against DefaultMaximalValue is flagged with Warning
 * state.
 */
using FluentValidation;

namespace NorreRo.Titrator.ViewModels.StrokeOfBurette
{
    public class BuretteReadingValidator : TitratorReadingValidator<BuretteReading> 
    {
        public BuretteReadingValidator()
        {
            RuleFor(x => x.MaximalValue).Must((vm, p) => p.HasValue || !vm.ReadingRequired()).WithMessage("ReadingHustHaveValueValidation")
            .Must((vm, p) => IsReadingWithinRange(vm.DefaultMaximalValue,p)).WithState(x => Core.Models.MessageType.Warning)
            .WithMessage("ReadingShouldBeInValidRange");
        }
    }
}
