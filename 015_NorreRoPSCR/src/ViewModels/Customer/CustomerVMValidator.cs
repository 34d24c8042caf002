/*
 * Validates the customer screen with FluentValidation. The device model type, model and
 * manufacturer checks apply in all cases, using the same tests that CustomerVM uses to compute
 * IsModelValid. The customer field length and email rules apply only while IsModelValid is true.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.PSCR.LookupFiles;
using System.Linq;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class CustomerVMValidator : MiraCalBaseValidator<CustomerVM>
    {
        public CustomerVMValidator()
            : base()
        {
            RuleFor(x => x.CurrentCertificate.Device.ModelType)
                .Must((vm, p) => PSCRSettings.IsModelTypeEnabled(p))
                   .WithMessage("RuleValid_ModelType");

            // The model passes when any allowable model in the certificate settings matches its
            // name, so an empty list fails this rule.
            RuleFor(x => x.CurrentCertificate.Device.Model)
                .Must((vm, p) => vm.CurrentCertificate.CertificateSettings.SpecificCertificateAllowableModels.Any(x => x.IsModelNameMatch(p)))
                   .WithMessage("RuleValid_Model");

            RuleFor(x => x.CurrentCertificate.Device.Manufacturer)
                .Must((vm, p) => PSCRSettings.IsManufacturerEnabled(p))
                   .WithMessage("RuleValid_Model");

            // Allows at most 40 characters.
            RuleFor(x => x.CustomerContactName).Length(0, 40).When(vm => vm.IsModelValid)
                .WithMessage("RuleMaxLen_CustomerContactName");

            RuleFor(x => x.CustomerTitle).Length(0, 25).When(vm => vm.IsModelValid)
                .WithMessage("RuleMaxLen_CustomerTitle");

            RuleFor(x => x.CustomerPhone).Length(0, 20).When(vm => vm.IsModelValid)
                .WithMessage("RuleMaxLen_CustomerPhone");

            // The format check is skipped for an empty email, so a blank value passes; the length
            // rule on the same chain caps it at 50 characters.
            RuleFor(x => x.CustomerEmail).EmailAddress().When(vm => vm.IsModelValid && !string.IsNullOrEmpty(vm.CustomerEmail))
              .WithMessage("RuleRegex_CustomerEmail")
              .Length(0, 50).When(vm => vm.IsModelValid)
                .WithMessage("RuleMaxLen_CustomerEmail");

            // Enforces the 20-character limit on the order number that Save writes to both the
            // certificate and its customer.
            RuleFor(x => x.ServiceOrderNumber).Length(0, 20).When(vm => vm.IsModelValid)
                .WithMessage("RuleMaxLen_ServiceOrderNumber");
        }
    }
}
