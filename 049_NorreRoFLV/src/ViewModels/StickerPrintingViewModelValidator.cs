/*
 * Validates the sticker printing view model with FluentValidation. The user must either confirm
 * that the sticker printed correctly or enter a pre-printed sticker number, and an entered number
 * must also pass the view model's own IsStickerValid check.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.FLV.ViewModels
{
    public class StickerPrintingViewModelValidator : MiraCalBaseValidator<StickerPrintingViewModel>
    {
        public StickerPrintingViewModelValidator()
        {
            RuleFor(x => x.IsPrintedCorrectly)
                .Equal(true)
                .When(x => string.IsNullOrEmpty(x.PrePrintedStickerNumber))
                .WithMessage("PrinterStickerNeeded");

            RuleFor(x => x.PrePrintedStickerNumber)
                .NotEmpty()
                .When(x => x.IsPrintedCorrectly == false)
                .WithMessage("PrinterStickerNeeded");

            // This rule is skipped when the number is empty, since the rules above already report
            // that case, so IsStickerValid only sees non-empty numbers.
            RuleFor(x => x.PrePrintedStickerNumber)
                .Must((vm, x) => vm.IsStickerValid(x))
                .When(x => x.IsPrintedCorrectly == false && !string.IsNullOrEmpty(x.PrePrintedStickerNumber))
                .WithMessage("InvalidStickerNumber");
        }
    }
}
