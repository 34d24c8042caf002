using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.MeasurementUnits.Parts
{

    /// <summary>
    /// All four fields are required only when the part is Mandatory; optional parts pass with any
    /// of them empty.
    /// </summary>
    public class MeasurementPartModelVMValidator : MiraCalBaseValidator<MeasurementPartModelVM>
    {
        public MeasurementPartModelVMValidator()
        {
            RuleFor(x => x.Model)
                .NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_Model");

            RuleFor(x => x.SerialNumber)
                .NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_SerialNumber");

            // NotEmpty on decimal? fails for null and also for 0, so a zero resistance or
            // temperature is rejected on a mandatory part.
            RuleFor(x => x.ResistanceValue)
                .NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_ResistanceValue");

            RuleFor(x => x.TemperatureValue)
                .NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_TemperatureValue");
        }
    }
}
