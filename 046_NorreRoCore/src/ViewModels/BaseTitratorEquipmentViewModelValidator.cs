/*
 * Declares FluentValidation rules for titrator equipment view models: certification case,
 * equipment number, certificate number, supplier and issue date. Most failure messages are looked
 * up in the parent view model's Translations and formatted with the equipment type name or the
 * certificate length limit. Null strings count as empty.
 */
using System;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Models;

namespace NorreRo.Core.ViewModels
{
    public abstract class BaseTitratorEquipmentViewModelValidator<T> : MiraCalBaseEquipmentValidator<T>
        where T : BaseTitratorEquipmentViewModel
    {
        public int CertificateNumberLength;

        public BaseTitratorEquipmentViewModelValidator() : base()
        {

            CertificateNumberLength = 15;

            // An empty or whitespace case is reported with Warning state rather than as a plain
            // error.
            RuleFor(x => x.SelectedCertificationCase)
               .Must((vm, p) => { return !string.IsNullOrWhiteSpace(p); })
               .WithState(x => { return (MessageType.Warning); })
               .WithMessage("{0}", vm => (string.Format(vm.ParentViewModel.Translations["CertificationCaseSelectionValidation"], vm.EquipmentTypeName)));

            RuleFor(x => x.EquipmentNumber)
                .Must((vm, p) => (p ?? "").Length <= 20 && (p ?? "").Length >= 1 || !vm.SerialNumberRequired).WithMessage("SerialNumberRequired")
                .Must((vm, p) => vm.GetAlreadyDefinedEquipment().Count(x => (p ?? "").Equals(x.EquipmentNumber ?? "", StringComparison.InvariantCultureIgnoreCase)) <= 1)
               .WithMessage("{0}", vm => string.Format(vm.ParentViewModel.Translations["TitratorEquipmentSerialNumberMustBeUnique"], vm.EquipmentTypeName));

            RuleFor(x => x.CertificateNumber)
                .Must(IsCertificateNumberValid)
                .WithMessage("{0}", GetCertificateNumberMessage);

            RuleFor(x => x.Supplier)
               .Must((vm, p) => (p ?? "").Length >= 1 && (p ?? "").Length <= 20 || !vm.SupplierRequired)
               .WithMessage("{0}", vm => string.Format(vm.ParentViewModel.Translations["SupplierRequired"], vm.EquipmentTypeName));

            RuleFor(x => x.DateOfIssue)
               .Must((vm, p) => p.HasValue).WithMessage("LastCertificationCannotBeEmpty");
        }

        private bool IsCertificateNumberValid(T vm, string p)
        {
            // A 16-character number with the limit at 15 returns false only if the certificate
            // number is required; otherwise any length passes.
            if (((p ?? "").Length > CertificateNumberLength || (p ?? "").Length < 1))
            {
                return !(vm.CertificateNumberRequired);
            }
            return (true);
        }

        private object GetCertificateNumberMessage(T vm)
        {
            // The current limit fills the message placeholder, so changing CertificateNumberLength
            // changes both the check and the text.
            return string.Format(vm.ParentViewModel.Translations["CertificateNumberRequired"], CertificateNumberLength);
        }
    }

}
