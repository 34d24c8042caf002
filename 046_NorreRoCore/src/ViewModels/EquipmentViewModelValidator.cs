using System.Linq;

using FluentValidation;

using NorreRo.Core.Common;
using NorreRo.Core.Resources.Localization;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// </summary>
    public class EquipmentViewModelValidator : BaseValidator<EquipmentViewModel>
    {
        /// <summary>
        /// </summary>
        public EquipmentViewModelValidator()
        {
            // Equipment numbers are grouped and every group must hold exactly one entry, so two
            // weights with the same number fail validation. Null numbers group together too.
            this.RuleFor(x => x.Weights).Must((m, ws) => ws.GroupBy(w => w.EquipmentNumber).All(x => x.Count() == 1))
               .WithMessage(Messages.error_weight_must_have_unique_equipment_number, "WeightEquipmentNumberUnique");
            // The same uniqueness rule for thermometers. It is checked separately, so a weight and
            // a thermometer may share a number.
            RuleFor(x => x.Thermometers).Must((m, ws) => ws.GroupBy(w => w.EquipmentNumber).All(x => x.Count() == 1))
               .WithMessage(Messages.error_thermometer_must_have_unique_equipment_number, "ThermometerEquipmentNumberUnique");
        }
    }
}
