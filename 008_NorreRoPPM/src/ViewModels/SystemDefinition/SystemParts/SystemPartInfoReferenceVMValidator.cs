/*
 * Validates the reference view model. Model, PartNumber and SerialNumber must be non-empty and at
 * most 15 characters. Both calibration dates are required only when the view model's Section and
 * Name match none of the LooseScreenParts conditions.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.PPM.Helpers;
using System.Linq;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartInfoReferenceVMValidator : MiraCalBaseValidator<SystemPartInfoReferenceVM>
    {
        private static readonly SectionCondition[] LooseScreenParts = new[]
        {
            new SectionCondition("ReferenceTransmitter", new []{
                "ReferenceTransmitter_Part",
            }),
        };

        /// <summary>
        /// Returns true when no SectionCondition is met, so the date rules run. If the single
        /// listed condition is met for the view model's Section and Name, the dates may stay empty.
        /// </summary>
        private static bool LooseScreenPartValidation(SystemPartInfoReferenceVM x)
            => !LooseScreenParts.Any(p => p.IsConditionMet(x.Section, x.Name));

        public SystemPartInfoReferenceVMValidator()
        {
            RuleFor(x => x.Model)
                .NotEmpty()
                .WithMessage("RuleReq_Model")
                .Length(0, 15)
                .WithMessage("RuleMaxLen_Model");

            RuleFor(x => x.PartNumber)
                .NotEmpty()
                .WithMessage("RuleReq_PartNumber")
                .Length(0, 15)
                .WithMessage("RuleMaxLen_PartNumber");

            RuleFor(x => x.SerialNumber)
                .NotEmpty()
                .WithMessage("RuleReq_SerialNumber")
                .Length(0, 15)
                .WithMessage("RuleMaxLen_SerialNumber");

            // When applies to the NotEmpty before it; on a DateTime? NotEmpty fails for null and
            // for default(DateTime).
            RuleFor(x => x.LastCalibrated)
                .NotEmpty()
                .When(LooseScreenPartValidation)
                .WithMessage("RuleReq_LastCalibrated");

            RuleFor(x => x.CalibrationDue)
                .NotEmpty()
                .When(LooseScreenPartValidation)
                .WithMessage("RuleReq_CalibrationDue");
        }
    }
}
