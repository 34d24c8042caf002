/*
 * Validates the equipment selection in two rules on RequiredEquipments. The first needs a
 * non-empty list in which every non-optional entry is selected or disabled, and forbids selecting
 * a disabled entry. The second rejects any equipment type selected in the certification case but
 * absent from the required list.
 */
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Titrator.ViewModels.EquipmentSelection
{
    public class EquipmentSelectionViewModelValidator : MiraCalBaseValidator<EquipmentSelectionViewModel>
    {
        public EquipmentSelectionViewModelValidator()
        {
            RuleFor(x => x.RequiredEquipments)
                .Must((vm, p) => p.Any() &&
                                 p.Where(x => !x.IsOptional).All(x => x.Selected || !x.IsEnabled))
                .WithMessage("RequiredEquimentNotSelected")
                .Must((vm, p) => !p.Any(x => !x.IsEnabled && x.Selected))
                .WithMessage("{0}", x => string.Format(x.Translations["MutuallyExclusiveEquipmentHaveBeenSelected"],
                    string.Join(", ",
                        x.RequiredEquipments.Where(y => !y.IsEnabled && y.Selected)
                            .Select(y => y.TranslatedEquipmentType))));
            // Example: types A and B are selected among the available equipment and only A is
            // required, so Except leaves B and the rule fails.
            RuleFor(x => x.RequiredEquipments)
                .Must((vm, p) => !vm.SelectedCertificationCase
                    .AvailableEquipment.Where(x => x.Selected)
                    .Select(x => x.EquipmentType).Except(
                        p.Select(x => x.EquipmentType)
                    ).Any())
                .WithMessage("{0}", x => string.Format(x.Translations["SurplusEquipmentValidation"],
                    string.Join(", ",
                        x.SelectedCertificationCase.AvailableEquipment
                            .Where(y => y.Selected)
                            .Select(y => new
                            {
                                EquipmentType = y.EquipmentType,
                                TranslatedEquipmentType = y.TranslatedEquipmentType
                            }).Distinct().ToDictionary(a => a.EquipmentType, a => a.TranslatedEquipmentType).Except(
                                x.RequiredEquipments.GroupBy(y => y.EquipmentType).ToDictionary(g => g.Key,
                                    g => g.First().TranslatedEquipmentType)).Select(y => y.Value))));
        }
    }
}
