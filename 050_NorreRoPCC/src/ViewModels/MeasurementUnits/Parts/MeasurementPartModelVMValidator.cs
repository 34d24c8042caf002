/*
 * Requires a model, serial number, resistance and temperature on a MeasurementPartModelVM, but
 * only while its Mandatory flag is true; otherwise every rule is skipped.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.MeasurementUnits.Parts
{

    public class MeasurementPartModelVMValidator : MiraCalBaseValidator<MeasurementPartModelVM>
    {
        public MeasurementPartModelVMValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only text, so a model made only of
            // spaces fails on a mandatory part.
            RuleFor(x => x.Model)
                .NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_Model");

            RuleFor(x => x.SerialNumber)
                .NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_SerialNumber");

            // NotNull fails only for a missing value on a mandatory part; a resistance or
            // temperature of exactly 0 is accepted.
            RuleFor(x => x.ResistanceValue)
                .NotNull()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_ResistanceValue");

            RuleFor(x => x.TemperatureValue)
                .NotNull()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_TemperatureValue");
        }
    }
}
