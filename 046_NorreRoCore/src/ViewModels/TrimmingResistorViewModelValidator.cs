/*
 * Adds a length rule for the trimming resistor certified value on top of the base equipment rules.
 */
using NorreRo.Core.Common;

using FluentValidation;

namespace NorreRo.Core.ViewModels
{
    public class TrimmingResistorViewModelValidator : BaseTitratorEquipmentViewModelValidator<TrimmingResistorViewModel>
    {
        public TrimmingResistorViewModelValidator()
        {
            // Null becomes "", length 0, and fails. Otherwise the default ToString text must be 1
            // to 10 characters: 1234.5 gives 6 and passes, 12345678.901 gives 12 and fails.
            RuleFor(x => x.TrimmingResistorCertifiedValue)
                .Must((vm, p) => (p.HasValue ? p.Value.ToString() : "").Length >= 1 && (p.HasValue ? p.Value.ToString() : "").Length <= 10)
                .WithMessage("TrimmingResistorCertifiedValueValidation");
        }
    }
}
