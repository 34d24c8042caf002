/*
 * Requires every one of the nine visual inspection answers to be set. Each rule reports its own
 * message key, so an unanswered DoorSeal yields DoorSealRequired.
 */
#region

using FluentValidation;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

#endregion

namespace NorreRo.XrPv.ViewModels.Tests
{
    public class GeneralVisualInspectionViewModelValidator : XrPvReadingValidator<GeneralVisualInspectionViewModel, ChecklistTestViewModel>
    {
        public GeneralVisualInspectionViewModelValidator()
        {

            // NotNull only checks that an option was picked, so a Fail answer passes validation
            // just as Pass does.
            RuleFor(x => x.DocumentationPresent).NotNull().WithMessage("DocumentationPresentRequired");

            RuleFor(x => x.CabinetCondition).NotNull().WithMessage("CabinetConditionRequired");

            RuleFor(x => x.GasketsAndSeals).NotNull().WithMessage("GasketsAndSealsRequired");

            RuleFor(x => x.ScrewsAndFittings).NotNull().WithMessage("ScrewsAndFittingsRequired");

            RuleFor(x => x.DoorSeal).NotNull().WithMessage("DoorSealRequired");


            RuleFor(x => x.CableGlands).NotNull().WithMessage("CableGlandsRequired");

            RuleFor(x => x.OtherExternalCables).NotNull().WithMessage("OtherExternalCablesRequired");

            RuleFor(x => x.CurtainCondition).NotNull().WithMessage("CurtainConditionRequired");

            RuleFor(x => x.BeltCondition).NotNull().WithMessage("BeltConditionRequired");
        }
        
    }
}
