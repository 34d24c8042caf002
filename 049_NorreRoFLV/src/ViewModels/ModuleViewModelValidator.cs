/*
 * Declares the FluentValidation rules for a module entry. Conform, TypeOfModule, CertNumber,
 * RevisionOfCert and Manufacturer are required, and every message is given as a key.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    public class ModuleViewModelValidator : BaseValidator<ModuleViewModel>
    {
        public ModuleViewModelValidator()
        {
            RuleFor(x => x.Conform).NotEmpty().WithMessage("NonConformRequired");
            RuleFor(x => x.TypeOfModule).NotEmpty().WithMessage("TypeOfModuleRequired");
            RuleFor(x => x.CertNumber).NotEmpty().WithMessage("CertNumberRequired");
            RuleFor(x => x.RevisionOfCert).NotEmpty().WithMessage("RevisionOfCertRequired");
            // NotEmpty rejects null, empty or whitespace-only text, and Length then limits
            // Manufacturer to 50 characters.
            RuleFor(x => x.Manufacturer).NotEmpty().WithMessage("RuleReqManufacturer").Length(0, 50).WithMessage("RuleLengthManufacturer");
        }
    }
}
