/*
 * Validates one TOC measurement row. TOC, compensated conductivity and temperature are each
 * required and must fall inside the same inclusive TOC range from the settings. Every field gets
 * its own rule name, so a message can be tied to the field it concerns.
 */
namespace NorreRo.SSTR.ViewModels.TOC
{
    using FluentValidation;
    using NorreRo.Core.Common;

    public class TocItemTOCiVMValidator : MiraCalBaseValidator<TocItemTOCiVM>
    {
        public TocItemTOCiVMValidator()
        {
            RuleFor(x => x.TOCValue)
                .NotEmpty().WithMessage("Security_RequiredField").WithName("RuleReq_TOC")
                .Must((vm, x) => x != null && x >= SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MinimumValue && x <= SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MaximumValue)
                    .WithMessage("RuleRange_TOC".Replace("####", SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MaximumValue.ToString()).Replace("@@@@", SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MinimumValue.ToString())).WithName("RuleRange_TOC");

            // Compensated conductivity is checked against the TOC range and uses the TOC range
            // message key, but has its own rule names.
            RuleFor(x => x.CompensatedConductivityValue)
                .NotEmpty().WithMessage("Security_RequiredField").WithName("RuleReq_CompensatedConductivity")
                .Must((vm, x) => x != null && x >= SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MinimumValue && x <= SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MaximumValue)
                    .WithMessage("RuleRange_TOC".Replace("####", SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MaximumValue.ToString()).Replace("@@@@", SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MinimumValue.ToString())).WithName("RuleRange_CompensatedConductivity");

            // Temperature is also checked against the TOC settings range, with its own message key
            // and rule names.
            RuleFor(x => x.TemperatureValue)
                .NotEmpty().WithMessage("Security_RequiredField").WithName("RuleReq_Temperature")
                .Must((vm, x) => x != null && x >= SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MinimumValue && x <= SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MaximumValue)
                    .WithMessage("RuleRange_TempTOC".Replace("@@@@", SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MaximumValue.ToString()).Replace("####", SSTR.LookupFiles.SSTRSettings.GetFormatRange(SSTR.LookupFiles.SettingName.TOC).MinimumValue.ToString())).WithName("RuleRange_Temperature");
        }
    }
}
