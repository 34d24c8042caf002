using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.MeasurementUnits.Parts
{

    public class MeasurementPartReadingVMValidator : MiraCalBaseValidator<MeasurementPartReadingVM>
    {
        public MeasurementPartReadingVMValidator()
        {
            // NotNull fails only for a missing reading on a mandatory part; a reading of exactly 0
            // is accepted.
            RuleFor(x => x.ReadingValue)
                .NotNull()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_ReadingValue");
        }
    }
}
