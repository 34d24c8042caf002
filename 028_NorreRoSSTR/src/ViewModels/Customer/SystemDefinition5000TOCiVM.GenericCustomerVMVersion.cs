/*
 * A serializable customer view model for the 5000TOCi system definition, plus the FluentValidation
 * rules for its fields. The view model declares no members of its own on top of CustomerVM. The
 * validator's constructor registers all rules, and every rule runs only while the parent view
 * model's IsModelValid is true, so none of these field errors appear while the parent reports an
 * invalid model. Each identifier, version, model and reference field is required and capped at 15
 * characters, while Comments is optional and capped at 500.
 */
using System.Runtime.Serialization;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.SSTR.Models.SystemDefinition;
using PRIRONOR.Certificates.SSTR.Models;

namespace NorreRo.SSTR.ViewModels.Customer
{
    /// <summary>
    /// With DataContract applied, DataContractSerializer serializes only members that carry
    /// DataMember, and this class declares none itself.
    /// </summary>
    [DataContract]
    internal class SystemDefinition5000TOCiVM : CustomerVM<SystemDefinition5000TOCi> { }

    /// <summary>
    /// Each string field gets two separate rules, NotEmpty and Length, so the two checks fail
    /// independently and report different messages.
    /// </summary>
    internal class SystemDefinition5000TOCiVMValidator : MiraCalBaseValidator<SystemDefinition5000TOCiVM>
    {
        public SystemDefinition5000TOCiVMValidator()
        {
            // NotEmpty fails on null, on an empty or whitespace-only string, or on the property
            // type's default value, so an unset date is reported.
            RuleFor(x => x.DateOfTest)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_DateOfTest");

            // A blank serial number fails here but passes the Length(0, 15) rule below, so it
            // yields only RuleReq_TOCSensorSerialNo, while a value of 20 spaces fails both rules.
            RuleFor(x => x.TOCSensorSerialNo)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TOCSensorSerialNo");

            // Length(0, 15) accepts 0 to 15 characters and lets null through, leaving null to the
            // NotEmpty rule. A 16-character value such as "ABCDEFGHIJKLMNOP" passes NotEmpty and
            // fails here.
            RuleFor(x => x.TOCSensorSerialNo)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TOCSensorSerialNo");

            // Comments has no NotEmpty rule, so null or empty text is accepted and only text
            // longer than 500 characters is reported.
            RuleFor(x => x.Comments)
                .Length(0, 500)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_Comments");

            RuleFor(x => x.TOCSensorPartNo)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TOCSensorPartNo");

            RuleFor(x => x.TOCSensorPartNo)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TOCSensorPartNo");

            RuleFor(x => x.TOCSensorSoftwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TOCSensorSoftwareVersionNo");

            RuleFor(x => x.TOCSensorSoftwareVersion)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TOCSensorSoftwareVersionNo");

            RuleFor(x => x.TOCSensorHardwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TOCSensorHardwareVersionNo");

            RuleFor(x => x.TOCSensorHardwareVersion)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TOCSensorHardwareVersionNo");

            RuleFor(x => x.TOCSensorID)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TOCSensorID");

            RuleFor(x => x.TOCSensorID)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TOCSensorID");

            // The transmitter fields repeat the sensor pattern: each is required and then capped
            // at 15 characters, with its own pair of messages.
            RuleFor(x => x.TransmitterSerialNo)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TransmitterSerialNo");

            RuleFor(x => x.TransmitterSerialNo)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TransmitterSerialNo");

            RuleFor(x => x.TransmitterPartNo)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TransmitterPartlNo");

            RuleFor(x => x.TransmitterPartNo)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TransmitterPartNo");

            RuleFor(x => x.TransmitterSoftwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TransmitterSoftwareVersionNo");

            RuleFor(x => x.TransmitterSoftwareVersion)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TransmitterSoftwareVersionNo");

            RuleFor(x => x.TransmitterHardwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TransmitterHardwareVersionNo");

            RuleFor(x => x.TransmitterHardwareVersion)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TransmitterHardwareVersionNo");

            RuleFor(x => x.TransmitterModel)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TransmitterModel");

            RuleFor(x => x.TransmitterModel)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TransmitterModel");

            // A 15-character LocalReference passes both of its rules, while a 16-character one
            // fails only the length rule.
            RuleFor(x => x.LocalReference)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_LocalReference");

            RuleFor(x => x.LocalReference)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_LocalReference");
        }
    }

}
