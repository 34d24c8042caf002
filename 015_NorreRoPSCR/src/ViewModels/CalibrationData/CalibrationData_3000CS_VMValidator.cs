/*
 * Declares validation rules for the calibration view model's six nullable decimal readings
 * (chloride, sulfate, and their slope and offset values) and its comments text. Each reading gets
 * the same two checks in order: a required check, then an inclusive range check from -999.9999 to
 * 999.9999. Each check reports its own message string, named after the property it guards.
 * Comments is limited only by length.
 */
using FluentValidation;

namespace NorreRo.PSCR.ViewModels.CalibrationData
{
    public class CalibrationData_3000CS_VMValidator : Core.Common.MiraCalBaseValidator<CalibrationData_3000CS_VM>
    {
        /// <summary>
        /// The constructor registers every rule once, and the FluentValidation base then applies
        /// them all whenever an instance of the view model is validated.
        /// </summary>
        public CalibrationData_3000CS_VMValidator()
        {
            // Rule Chloride
            RuleFor(x => x.ChlorideValue)
                .NotEmpty().WithMessage("RuleReq_ChlorideValue")
                .Must((vm, x) =>
                {
                    // Returning true when there is no value means a null reading fails only the
                    // NotEmpty rule above. Without this, it could also raise the range message.
                    if (x.HasValue)
                    {
                        // Both bounds are inclusive decimals: 999.9999 and -999.9999 pass, while
                        // 1000, -1000 or 999.99995 fail with the range message.
                        return (x.Value >= -999.9999m) && (x.Value <= 999.9999m);
                    }
                    else
                    {
                        return true;
                    }
                }).WithMessage("RuleRange_ChlorideValue");

            // Rule Sulfate
            RuleFor(x => x.SulfateValue)
                .NotEmpty().WithMessage("RuleReq_SulfateValue")
                .Must((vm, x) =>
                {
                    if (x.HasValue)
                    {
                        return (x.Value >= -999.9999m) && (x.Value <= 999.9999m);
                    }
                    else
                    {
                        return true;
                    }
                }).WithMessage("RuleRange_SulfateValue");

            // Rule Slope Chloride
            RuleFor(x => x.SlopeChlorideValue)
                .NotEmpty().WithMessage("RuleReq_SlopeChlorideValue")
                .Must((vm, x) =>
                {
                    if (x.HasValue)
                    {
                        return (x.Value >= -999.9999m) && (x.Value <= 999.9999m);
                    }
                    else
                    {
                        return true;
                    }
                }).WithMessage("RuleRange_SlopeChlorideValue");

            // Rule Slope Sulfate
            RuleFor(x => x.SlopeSulfateValue)
                .NotEmpty().WithMessage("RuleReq_SlopeSulfateValue")
                .Must((vm, x) =>
                {
                    if (x.HasValue)
                    {
                        return (x.Value >= -999.9999m) && (x.Value <= 999.9999m);
                    }
                    else
                    {
                        return true;
                    }
                }).WithMessage("RuleRange_SlopeSulfateValue");

            // Rule Offset Chloride
            RuleFor(x => x.OffsetChlorideValue)
                .NotEmpty().WithMessage("RuleReq_OffsetChlorideValue")
                .Must((vm, x) =>
                {
                    if (x.HasValue)
                    {
                        // Offsets use the same symmetric bounds as the readings, so negative
                        // offsets down to -999.9999 are accepted.
                        return (x.Value >= -999.9999m) && (x.Value <= 999.9999m);
                    }
                    else
                    {
                        return true;
                    }
                }).WithMessage("RuleRange_OffsetChlorideValue");

            // Rule Offset Sulfate
            RuleFor(x => x.OffsetSulfateValue)
                .NotEmpty().WithMessage("RuleReq_OffsetSulfateValue")
                .Must((vm, x) =>
                {
                    if (x.HasValue)
                    {
                        return (x.Value >= -999.9999m) && (x.Value <= 999.9999m);
                    }
                    else
                    {
                        return true;
                    }
                }).WithMessage("RuleRange_OffsetSulfateValue");

            // Length(0, 100) lets an empty or null comment through and rejects one of 101
            // characters or more.
            RuleFor(x => x.Comments).Length(0, 100).WithMessage("RuleMaxLen100_Comments");
        }
    }
}
