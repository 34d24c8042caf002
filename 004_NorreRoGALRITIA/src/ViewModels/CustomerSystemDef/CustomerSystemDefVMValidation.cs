/*
 * Declares validation rules for the customer and system definition screen. The device's model type
 * and manufacturer must pass the lookup settings, and its model must match an allowable model on
 * the certificate. The customer fields are checked only while the view model reports a valid
 * model.
 */
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.GALRITIA.LookupFiles;

namespace NorreRo.GALRITIA.ViewModels.CustomerSystemDef
{
    public class CustomerSystemDefVMValidation : MiraCalBaseValidator<CustomerSystemDefVM>
    {
        public CustomerSystemDefVMValidation()
        {
            // These three device rules run regardless of IsModelValid and repeat the checks that
            // set that flag.
            RuleFor(x => x.CurrentCertificate.Device.ModelType).Must((vm, p) => LookupFilesDeserilizer<GALRITIASettings>.Instance.ModelTypeCorrect(p)).WithMessage("RuleValid_ModelType");
            RuleFor(x => x.CurrentCertificate.Device.Model).Must((vm, p) => vm.CurrentCertificate.CertificateSettings.SpecificCertificateAllowableModels.Any(x=>x.IsModelNameMatch(p))).WithMessage("RuleValid_Model");
            RuleFor(x => x.CurrentCertificate.Device.Manufacturer).Must((vm, p) => LookupFilesDeserilizer<GALRITIASettings>.Instance.ManufacturerCorrect(p)).WithMessage("RuleValid_Model");

            // An empty email passes, and only a non-empty one must look like an email address;
            // AllValidators applies the condition to every validator on the rule.
            RuleFor(x => x.CustomerEmail).EmailAddress().When(vm => vm.IsModelValid && !string.IsNullOrEmpty(vm.CustomerEmail), ApplyConditionTo.AllValidators).WithMessage("RuleRegex_CustomerEmail");
            // Part number and tag ID are required only for a valid model, and both null and empty
            // fail.
            RuleFor(x => x.PartNumber).Must((vm, p) => !string.IsNullOrEmpty(p)).When(vm => vm.IsModelValid, ApplyConditionTo.AllValidators).WithMessage("RuleReq_PartNumber");
            RuleFor(x => x.TagId).Must((vm, p) => !string.IsNullOrEmpty(p)).When(vm => vm.IsModelValid, ApplyConditionTo.AllValidators).WithMessage("RuleReq_TagId");
        }
    }
}
