/*
 * Validates one calibration resistor row. It checks the nominal and certified values and reports
 * failures with translated text that names the equipment type.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.Core.ViewModels
{
    public class CalibrationResistorItemViewModelValidator : MiraCalBaseChildViewModelValidator<CalibrationResistorItemViewModel>
    {
        public CalibrationResistorItemViewModelValidator()
        {
            // Optional rows always pass. Otherwise a null value becomes an empty string and fails,
            // 1234.567891 prints as 11 characters and fails, and 0 or a negative value fails the
            // positivity check.
            RuleFor(x => x.NominalValue).Must((vm, p) => vm.IsOptional || ((p.HasValue ? p.Value.ToString() : "").Length >= 1 && (p.HasValue ? p.Value.ToString() : "").Length <= 10 && p.GetValueOrDefault() > 0))
                .WithMessage("{0}", vm => string.Format(vm.Translations["ResistanceNominalValueMustBeBetween1And10Characters"], vm.EquipmentTypeName));
            RuleFor(x => x.CertifiedValue).Must((vm, p) => vm.IsOptional || ((p.HasValue ? p.Value.ToString() : "").Length >= 1 && (p.HasValue ? p.Value.ToString() : "").Length <= 10 && p.GetValueOrDefault() > 0))
                .WithMessage("{0}", vm => string.Format(vm.Translations["ResistanceCertifiedValueMustBeBetween1And10Characters"], vm.EquipmentTypeName));
        }
    }
}
