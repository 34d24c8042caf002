/*
 * A serializable customer view model for the 6000TOCi system definition, together with its
 * FluentValidation validator. The view model adds no members to CustomerVM. The validator
 * registers all of its rules in the constructor, and each rule is skipped unless
 * ParentVM.IsModelValid is true, so no field errors are raised while the parent model is invalid.
 * The rule set matches the 5000TOCi validator above: sensor, transmitter and reference fields must
 * be non-empty and at most 15 characters long, and Comments may be empty but no longer than 500
 * characters.
 */
using System.Runtime.Serialization;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.SSTR.Models.SystemDefinition;
using PRIRONOR.Certificates.SSTR.Models;

namespace NorreRo.SSTR.ViewModels.Customer
{
    /// <summary>
    /// Under DataContract, DataContractSerializer writes only members marked DataMember, and this
    /// class declares none of its own.
    /// </summary>
    [DataContract]
    internal class SystemDefinition6000TOCiVM : CustomerVM<SystemDefinition6000TOCi> { }



    /// <summary>
    /// Every string field has separate NotEmpty and Length rules, so a blank value and an overlong
    /// value produce different messages.
    /// </summary>
    internal class SystemDefinition6000TOCiVMValidator : MiraCalBaseValidator<SystemDefinition6000TOCiVM>
    {
        public SystemDefinition6000TOCiVMValidator()
        {
            // An unset DateOfTest fails NotEmpty whether it is null or the type's default value.
            RuleFor(x => x.DateOfTest)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_DateOfTest");

            // An empty TOCSensorSerialNo fails only this rule, because the Length rule below
            // accepts zero characters.
            RuleFor(x => x.TOCSensorSerialNo)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_TOCSensorSerialNo");

            // The limit is inclusive: "123456789012345" (15 characters) passes, and
            // "1234567890123456" (16 characters) fails with RuleMaxLen_TOCSensorSerialNo. A null
            // value is not reported by this rule.
            RuleFor(x => x.TOCSensorSerialNo)
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_TOCSensorSerialNo");

            // Comments is not required, so null or empty passes, and 501 characters or more fails.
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

            // From here the transmitter fields follow the same required-then-at-most-15 pair of
            // rules as the sensor fields.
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

            // LocalReference closes the set with the same pair: blank input fails here, and a
            // value over 15 characters fails the next rule.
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
