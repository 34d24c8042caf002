/*
 * Adds one rule to the shared titrator equipment rules: the micrometer model type must have a
 * bounded length.
 */
using FluentValidation;

namespace NorreRo.Core.ViewModels
{
    public class MicrometerViewModelValidator : BaseTitratorEquipmentViewModelValidator<MicrometerViewModel>
    {
        public MicrometerViewModelValidator()
        {
            // A null model type counts as empty, so it must have 1 to 15 characters, and spaces
            // count toward that length.
            RuleFor(x => x.ModelType)
                .Must((vm, p) => (p ?? "").Length >= 1 && (p ?? "").Length <= 15).WithMessage("MicrometerModelTypeValidation");
        }
    }
}
