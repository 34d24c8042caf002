/*
 * Declares the FluentValidation rules for the 4000TOC system definition view model: a required
 * test date, required text fields capped at 15 characters, and an optional comment capped at 500.
 * Every rule is gated on the parent view model's IsModelValid flag, so when that flag is false
 * none of these checks run.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Core;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Processes;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using NorreRo.SSTR.Services;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using System.Linq.Expressions;
using PRIRONOR.Certificates.SSTR.Models.Specification;


namespace NorreRo.SSTR.ViewModels.Customer
{
    public class SystemDefinition4000TOCVMValidator : MiraCalBaseValidator<SystemDefinition4000TOCVM>
    {
        public SystemDefinition4000TOCVMValidator()
        {
            #region DateOfTest

            // NotEmpty on a nullable date fails both for null and for the default DateTime value.
            RuleFor(x => x.DateOfTest)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_DateOfTest");

            #endregion DateOfTest

            #region SensorSerailNo

            // In FluentValidation each When applies to every validator earlier in its chain and
            // each WithMessage to the validator just before it, so both checks share the
            // IsModelValid gate but keep their own message. Both are evaluated: an empty value
            // fails NotEmpty but passes Length, while a 16-character value passes NotEmpty and
            // fails Length.
            RuleFor(x => x.TOCSensorSerialNo)
               .NotEmpty()
               .When(vm => vm.ParentVM.IsModelValid)
               .WithMessage("RuleReq_TOCSensorSerialNo")
               .Length(0, 15)
               .When(vm => vm.ParentVM.IsModelValid)
               .WithMessage("RuleMaxLen_TOCSensorSerialNo");

            #endregion SensorSerailNo

            #region Comments

            // There is no NotEmpty here, so comments are optional: null or empty text passes, and
            // only text of 501 or more characters produces an error.
            RuleFor(x => x.Comments)
                .Length(0, 500)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_Comments");

            #endregion Comments     


            #region M300 Information

            // The remaining fields repeat the same required-plus-15-character pattern, each with
            // its own message text.
            RuleFor(x => x.M300TOCModelNo)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_M300TOCModelNo")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_M300TOCModelNo");

            RuleFor(x => x.M300TOCSerialNo)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_M300TOCSerialNo")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_M300TOCSerialNo");

            #endregion M300 Information

            #region 4000TOC Information

            RuleFor(x => x.FirmwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_4000TOCFirmwareVersion")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_4000TOCFirmwareVersion");

            RuleFor(x => x.SoftwareVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_4000TOCSoftwareVersion")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_4000TOCSotfwareVersion");

            RuleFor(x => x.M300TOCMasterVersion)
               .NotEmpty()
               .When(vm => vm.ParentVM.IsModelValid)
               .WithMessage("RuleReq_M300TOCMasterVersion")
               .Length(0, 15)
               .When(vm => vm.ParentVM.IsModelValid)
               .WithMessage("RuleMaxLen_M300TOCMasterVersion");

            RuleFor(x => x.M300TOCCommVersion)
                .NotEmpty()
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleReq_M300TOCCommVersion")
                .Length(0, 15)
                .When(vm => vm.ParentVM.IsModelValid)
                .WithMessage("RuleMaxLen_M300TOCCommVersion");

            #endregion 4000TOC Information
        }
    }
}
