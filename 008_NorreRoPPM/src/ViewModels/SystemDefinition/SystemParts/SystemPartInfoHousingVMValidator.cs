/*
 * Declares FluentValidation rules for the housing view model: every field must be non-empty,
 * Model, PartNumber, SerialNumber and Tag may hold at most 15 characters, and SensorLocation at
 * most 100.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartInfoHousingVMValidator : MiraCalBaseValidator<SystemPartInfoHousingVM>
    {
        public SystemPartInfoHousingVMValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only text, and the minimum of 0 in
            // Length leaves only the upper bound active. A 16-character model therefore yields
            // RuleMaxLen_Model, while an empty one fails NotEmpty.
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

            RuleFor(x => x.Tag)
                .NotEmpty()
                .WithMessage("RuleReq_Tag")
                .Length(0, 15)
                .WithMessage("RuleMaxLen_Tag");

            RuleFor(x => x.SensorLocation)
                .NotEmpty()
                .WithMessage("RuleReq_SensorLocation")
                .Length(0, 100)
                .WithMessage("RuleMaxLen_SensorLocation");
        }
    }
}
