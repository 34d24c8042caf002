/*
 * Validates an air flow meter view model by adding one rule to the base titrator equipment rules:
 * ModelType must be 1 to 15 characters long, and null counts as empty.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.ViewModels
{
    public class AirFlowMeterVMValidator : BaseTitratorEquipmentViewModelValidator<AirFlowMeterVM>
    {
        public AirFlowMeterVMValidator()
        {
            RuleFor(x => x.ModelType).Must((vm, p) => (p == null ? "" : p).Length >= 1 && (p == null ? "" : p).Length <= 15).WithMessage("AirFlowMeterModelTypeValidation");
        }
    }
}
