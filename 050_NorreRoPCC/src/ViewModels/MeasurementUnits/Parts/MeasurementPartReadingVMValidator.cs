using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.MeasurementUnits.Parts
{

    public class MeasurementPartReadingVMValidator : MiraCalBaseValidator<MeasurementPartReadingVM>
    {
        public MeasurementPartReadingVMValidator()
        {
            // NotEmpty also fails for a reading of exactly 0 on a mandatory part, not just for
            // null.
            RuleFor(x => x.ReadingValue)
                .NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_ReadingValue");
        }
    }
}
