/*
 * Checks a sensor part's fields before they are accepted. When the part is marked Mandatory, its
 * part number and serial number must not be empty.
 */
namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    using FluentValidation;

    using NorreRo.Core.Common;

    public class SystemPartSensorVMValidator : MiraCalBaseValidator<SystemPartSensorVM>
    {
        public SystemPartSensorVMValidator()
        {
            // Model is required only for a mandatory part named OzoneSensor_Part. The name match
            // ignores case, so "ozonesensor_part" also counts. Any other name skips this rule.
            RuleFor(x => x.Model).NotEmpty()
                .When(vm => vm.Mandatory && 
                            string.Equals(vm.Name, "OzoneSensor_Part", System.StringComparison.InvariantCultureIgnoreCase))
                .WithMessage("RuleReq_Model");

            RuleFor(x => x.PartNumber).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_PartNumber");

            RuleFor(x => x.SerialNumber).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_SerialNumber");
        }
    }
}
