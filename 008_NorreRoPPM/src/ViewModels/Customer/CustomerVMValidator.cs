/*
 * Validates a customer view model for a certificate form, with FluentValidation rules registered
 * in the constructor. Device rules check the model type and manufacturer against PPMSettings and
 * the model name against the current certificate's allowable models. The other field rules run
 * only while the view model reports IsModelValid, and calibration type is required only when some
 * calibration types are offered. Failures give message keys rather than display text.
 */
#region using directives

using System.Linq;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using FluentValidation;

#endregion
namespace NorreRo.PPM.ViewModels.Customer
{
    public class CustomerVMValidator : MiraCalBaseValidator<CustomerVM>
    {
        public CustomerVMValidator()
               
        {

            RuleFor(x => x.CurrentCertificate.Device.ModelType).Must((vm, p) => { return PPMSettings.IsModelTypeEnabled(p); })
                .WithMessage("RuleValid_ModelType");

            // Any over an empty allowable-model list returns false, so a certificate with no
            // allowable models rejects every model.
            RuleFor(x => x.CurrentCertificate.Device.Model).Must((vm, p) => { return vm.CurrentCertificate.CertificateSettings.SpecificCertificateAllowableModels.Any(x => x.IsModelNameMatch(p)); })
                .WithMessage("RuleValid_Model");

            RuleFor(x => x.CurrentCertificate.Device.Manufacturer).Must((vm, p) => { return PPMSettings.IsManufacturerEnabled(p); })
               .WithMessage("RuleValid_Model");

            // Length(0, 40) only caps the length: an empty value passes, and 41 characters fail.
            RuleFor(x => x.CustomerContactName).Length(0, 40)
                .When(vm => vm.IsModelValid)
                .WithMessage("RuleMaxLen_CustomerContactName");

            RuleFor(x => x.CustomerTitle).Length(0, 25)
                .When(vm => vm.IsModelValid)
                .WithMessage("RuleMaxLen_CustomerTitle");

            RuleFor(x => x.CustomerPhone).Length(0, 20)
                .When(vm => vm.IsModelValid)
                .WithMessage("RuleMaxLen_CustomerPhone");

            // A blank email skips the format check, so the address stays optional.
            RuleFor(x => x.CustomerEmail).EmailAddress()
                .When(vm => vm.IsModelValid && !string.IsNullOrEmpty(vm.CustomerEmail))
                .WithMessage("RuleRegex_CustomerEmail")
                .Length(0, 50)
                .When(vm => vm.IsModelValid)
                .WithMessage("RuleMaxLen_CustomerEmail");

            RuleFor(x => x.ServiceOrderNumber).Length(0, 20)
                .When(vm => vm.IsModelValid)
                .WithMessage("RuleMaxLen_ServiceOrderNumber");


            //Maintenance Type required
            RuleFor(x => x.MaintenanceType).NotEmpty()
                .When(vm => vm.IsModelValid)
                .WithMessage("RuleReq_MaintenanceType");


            //CalibrationType
            RuleFor(x => x.CalibrationType).NotEmpty()
                .When(vm => vm.IsModelValid && vm.CalibrationTypes != null && vm.CalibrationTypes.Count >0)
                .WithMessage("RuleReq_CalibrationType");

        }
    }
}
