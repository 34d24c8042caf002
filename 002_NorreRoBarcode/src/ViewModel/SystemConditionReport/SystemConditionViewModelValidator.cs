/*
 * Requires each of the six condition ratings on SystemConditionViewModel to be set, alongside the
 * base validator's rules.
 */
using FluentValidation;

namespace NorreRo.Barcode.ViewModel.SystemConditionReport
{
    public class SystemConditionViewModelValidator : BarcodeBaseTestViewModelValidator<SystemConditionViewModel>
    {
        public SystemConditionViewModelValidator()
        {
            // NotNull fails for a rating left unset, which is the state of every rating when no
            // stored condition exists. All six rules share one message.
            RuleFor(x => x.BarcodeReadersMirror).NotNull().WithMessage("MissingValueValidation");
            RuleFor(x => x.BarcodeReadersCables).NotNull().WithMessage("MissingValueValidation");
            RuleFor(x => x.BarcodeReadersCameraLighting).NotNull().WithMessage("MissingValueValidation");
            RuleFor(x => x.BarcodeReadersDevice).NotNull().WithMessage("MissingValueValidation");
            RuleFor(x => x.BarcodeReadersSupportStructure).NotNull().WithMessage("MissingValueValidation");
            RuleFor(x => x.BarcodeReadersWindowGlass).NotNull().WithMessage("MissingValueValidation");
        }
    }
}
