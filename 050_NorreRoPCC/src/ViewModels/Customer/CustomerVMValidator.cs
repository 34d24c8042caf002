/*
 * FluentValidation rules for the customer view model. Three rules check the device's model type,
 * model name and manufacturer using the same tests that InitializeViewModel combines into
 * IsModelValid. The remaining rules limit contact-field lengths and check the email format, and
 * apply only while IsModelValid is true. Each message is given as a key string.
 */
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.PCC.LookupFiles;

namespace NorreRo.PCC.ViewModels.Customer
{
    public class CustomerVMValidator : MiraCalBaseValidator<CustomerVM>
    {
        public CustomerVMValidator()
        {
            RuleFor(x => x.CurrentCertificate.Device.ModelType).Must((vm, p) => PCCSettings.IsModelTypeEnabled(p)).WithMessage("RuleValid_ModelType");
            RuleFor(x => x.CurrentCertificate.Device.Model).Must((vm, p) => vm.CurrentCertificate.CertificateSettings.SpecificCertificateAllowableModels.Any(m => m.IsModelNameMatch(p))).WithMessage("RuleValid_Model");
            RuleFor(x => x.CurrentCertificate.Device.Manufacturer).Must((vm, p) => PCCSettings.IsManufacturerEnabled(p)).WithMessage("RuleValid_Model");

            // A minimum length of 0 lets empty values through, and the maximum limits what the
            // user may enter.
            RuleFor(x => x.CustomerContactName).Length(0, 40).When(vm => vm.IsModelValid).WithMessage("RuleMaxLen_CustomerContactName");
            RuleFor(x => x.CustomerTitle).Length(0, 25).When(vm => vm.IsModelValid).WithMessage("RuleMaxLen_CustomerTitle");
            RuleFor(x => x.CustomerPhone).Length(0, 20).When(vm => vm.IsModelValid).WithMessage("RuleMaxLen_CustomerPhone");
            // An empty email skips the format check, while the 50-character limit still applies.
            RuleFor(x => x.CustomerEmail)
                .EmailAddress().When(vm => vm.IsModelValid && !string.IsNullOrEmpty(vm.CustomerEmail)).WithMessage("RuleRegex_CustomerEmail")
                .Length(0, 50).When(vm => vm.IsModelValid).WithMessage("RuleMaxLen_CustomerEmail");
            RuleFor(x => x.ServiceOrderNumber).Length(0, 20).When(vm => vm.IsModelValid).WithMessage("RuleMaxLen_ServiceOrderNumber");
        }
    }
}
