/*
 * Validates SystemPartInfoTOCVM. The lot number is required only while editing is enabled but is
 * capped at 15 characters in every case. The manufacturing date is required only while editing is
 * enabled and none of the loose-part conditions is met.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.PPM.Helpers;
using System.Linq;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartInfoTOCVMValidator : MiraCalBaseValidator<SystemPartInfoTOCVM>
    {
        /// <summary>
        /// Any part for which one of these conditions is met, judged by the view model's Section
        /// and Name, needs no manufacturing date.
        /// </summary>
        private static readonly SectionCondition[] LooseScreenParts = new SectionCondition[]
        {
                new SectionCondition("TOCSolution", new []{"500ppb", "2000ppb" }),
        };
        public SystemPartInfoTOCVMValidator()
        {
            RuleFor(x => x.LotNumber).NotEmpty().When(x => x.IsEditingEnabled).WithMessage("RuleReq_LotNumber")
              .Length(0, 15).WithMessage("RuleMaxLen_LotNumber");

            RuleFor(x => x.ManufacturingDate).NotEmpty().When(LooseScreenPartValidation).WithMessage("RuleReq_ManufacturingDate");
        }

        private static bool LooseScreenPartValidation(SystemPartInfoTOCVM x)
        {
            return x.IsEditingEnabled &&
                   !LooseScreenParts.Any(p => p.IsConditionMet(x.Section, x.Name));
        }

    }
}
