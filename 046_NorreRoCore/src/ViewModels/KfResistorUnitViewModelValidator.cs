/*
 * Validates a KfResistorUnitViewModel with only the rules it inherits from the titrator equipment
 * base validator.
 */
using PRIRONOR.Certificates.Common.Models;
namespace NorreRo.Core.ViewModels
{
    public class KfResistorUnitViewModelValidator : BaseTitratorEquipmentViewModelValidator<KfResistorUnitViewModel>
    {
    }
}
