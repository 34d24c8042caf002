/*
 * Declares validation rules for a peripheral entry, where the chosen peripheral type decides which
 * other fields must be filled in. Each failure reports the message key given to WithMessage.
 */
using System;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    public class PeripheralViewModelValidator : BaseValidator<PeripheralViewModel>
    {
        public PeripheralViewModelValidator()
        {
            RuleFor(x => x.PeripheralType).NotEmpty().WithMessage("TypeOfPeripheralRequired");

            // When covers the NotEmpty before it, so PM, OIML and DAC peripherals may leave the
            // certificate number blank, but the Length check after When is not covered. If
            // PeripheralType is null, every ?. comparison yields true, so the number is still
            // required.
            RuleFor(x => x.CertNumber).NotEmpty()
                .When(x => x.PeripheralType?.Value != PeripheralType.PM && x.PeripheralType?.Value != PeripheralType.OIML
                && x.PeripheralType?.Value != PeripheralType.DAC)
                .WithMessage("CertNumberRequired")
                .Length(0, 50).WithMessage("RuleLengthCertNumber");
            
            RuleFor(x => x.RevisionOfCert).NotEmpty()
                .When(x => x.PeripheralType?.Value != PeripheralType.PM && x.PeripheralType?.Value != PeripheralType.OIML
                && x.PeripheralType?.Value != PeripheralType.DAC)
                .WithMessage("RevisionOfCertRequired");

            // Only Other and DAC are exempt here, so PM and OIML peripherals, unlike the rules
            // above, still need a serial number.
            RuleFor(x => x.SerialNumber).NotEmpty()
                .When(x => x.PeripheralType?.Value != PeripheralType.Other
                && x.PeripheralType?.Value != PeripheralType.DAC)
                .WithMessage("SerialNumberRequired");

            RuleFor(x => x.TypeModel).NotEmpty()
                .When(x => x.PeripheralType?.Value != PeripheralType.PM && x.PeripheralType?.Value != PeripheralType.OIML
                && x.PeripheralType?.Value != PeripheralType.DAC)
                .WithMessage("TypeModelRequired");

            // PD joins the exempt types for Version and for Checksum below, so a PD peripheral
            // needs a type model but no version or checksum.
            RuleFor(x => x.Version).NotEmpty()
                .When(x => x.PeripheralType?.Value != PeripheralType.PD && x.PeripheralType?.Value != PeripheralType.PM
                && x.PeripheralType?.Value != PeripheralType.OIML && x.PeripheralType?.Value != PeripheralType.DAC)
                .WithMessage("VersionRequired");

            RuleFor(x => x.Checksum).NotEmpty()
                .When(x => x.PeripheralType?.Value != PeripheralType.PD && x.PeripheralType?.Value != PeripheralType.PM
                && x.PeripheralType?.Value != PeripheralType.OIML && x.PeripheralType?.Value != PeripheralType.DAC)
                .WithMessage("ChecksumRequired");
            
            // Conform has no condition and is required for every peripheral type.
            RuleFor(x => x.Conform).NotEmpty().WithMessage("ConformRequired");
            RuleFor(x => x.Manufacturer).NotEmpty()
                .When(x => x.PeripheralType?.Value != PeripheralType.PM && x.PeripheralType?.Value != PeripheralType.OIML
                && x.PeripheralType?.Value != PeripheralType.DAC)
                .WithMessage("RuleReqManufacturer")
                .Length(0, 50).WithMessage("RuleLengthManufacturer");
        }
    }
}
