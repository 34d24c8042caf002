/*
 * Validates a single TOC reading. The value is required and must lie inside the TOC range from the
 * settings, with both bounds included.
 */
namespace NorreRo.SSTR.ViewModels.TOC
{
    using FluentValidation;
    using NorreRo.Core.Common;

    public class TocItemReadingVMValidator : MiraCalBaseValidator<TocItemReadingVM>
    {
        public TocItemReadingVMValidator()
        {
            RuleFor(x => x.ReadingValue)
                .NotEmpty().WithMessage("Security_RequiredField").WithName("RuleReq_Reading")
                .Must((vm, x) => x != null && x >= SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MinimumValue && x <= SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MaximumValue)
                    .WithMessage("RuleRange_Reading".Replace("####", SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MaximumValue.ToString()).Replace("@@@@", SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MinimumValue.ToString())).WithName("RuleRange_Reading");
        }
    }
}
