/*
 * Defines FluentValidation rules and a view model for SCK system parts. Both validators check text
 * fields only while the root parent view model is a CustomerVM whose IsModelValid is true;
 * otherwise every rule is skipped. SystemPartSCKVM holds SmartKey with change notification. When
 * its parent raises a save, it maps itself onto a new model object from the factory and appends it
 * to the certificate's system parts list.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using System.Windows;

namespace NorreRo.PSCR.ViewModels.Customer
{
    /// <summary>
    /// Each rule requires a non-empty value of at most 15 characters. A 16-character SerialNumber
    /// fails with RuleMaxLen_SerialNumber, while an empty one fails with RuleReq_SerialNumber.
    /// </summary>
    public class SystemPartSCKLocationVMValidator : MiraCalBaseValidator<SystemPartSCKLocationVM>
    {
        public SystemPartSCKLocationVMValidator()
        {
            // The as cast yields null when the root is not a CustomerVM, and ?? false then skips
            // the rule. Under FluentValidation's default, each When also covers the validators
            // chained before it, so both NotEmpty and Length depend on this test.
            RuleFor(x => x.PartNumber).NotEmpty().WithMessage("RuleReq_PartNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).Length(0, 15).WithMessage("RuleMaxLen_PartNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false);

            RuleFor(x => x.SerialNumber).NotEmpty().WithMessage("RuleReq_SerialNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).Length(0, 15).WithMessage("RuleMaxLen_SerialNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false);

            RuleFor(x => x.SmartKey).NotEmpty().WithMessage("RuleReq_SmartKey").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).Length(0, 15).WithMessage("RuleMaxLen_SmartKey").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false);

            RuleFor(x => x.SensorLocation).NotEmpty().WithMessage("RuleReq_SensorLocation").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).Length(0, 15).WithMessage("RuleMaxLen_SensorLocation").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false);
        }
    }

    public class SystemPartSCKVM : SystemPartVM
    {
        /// <summary>
        /// Also passed to the base constructor; kept here so ParentSaved can create the SCK model
        /// object.
        /// </summary>
        private readonly PRIRONOR.Certificates.PSCR.Models.Factories.ICertificateDataFactory _certificateDataFactory;
        private string _smartKey;

        public SystemPartSCKVM(PRIRONOR.Certificates.PSCR.Models.IPSCRCertificate certificate, PRIRONOR.Certificates.Common.IoC.IProxy proxy, NorreRo.Core.ICertificateNavigation navigation, PRIRONOR.Certificates.Common.Utils.ILanguageInstance language, string screenName, NorreRo.Core.Processes.IDateTimeFormatProvider dateTimeFormatProvider, PRIRONOR.TypeMapping.ITypeMapper mapper, PRIRONOR.Certificates.PSCR.Models.Factories.ICertificateDataFactory certificateDataFactory, BaseVM<PRIRONOR.Certificates.PSCR.Models.IPSCRCertificate> parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
            _certificateDataFactory = certificateDataFactory;
        }

        public override void InitializeViewModel()
        {

        }

        /// <summary>
        /// Runs on the parent's save: the mapper fills a new SystemPartSCK from this view model's
        /// values and appends it, so each call adds one more entry to SystemParts.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<PRIRONOR.Certificates.PSCR.Models.IPSCRCertificate> args)
        {
            CurrentCertificate.SystemDefinitionData.SystemParts.Add(_mapper.Map<SystemPartSCKVM, PRIRONOR.Certificates.PSCR.Models.SystemPart.SystemPartSCK>(this, _certificateDataFactory.CreateSystemPartSck()));
        }

        public string SmartKey
        {
            get
            {
                return _smartKey;
            }
            set
            {
                // Equal values, null to null included, return early so bound views get no
                // redundant PropertyChanged.
                if (_smartKey == value)
                {
                    return;
                }
                _smartKey = value;
                RaisePropertyChanged(() => SmartKey);
            }
        }
    }

    public class SystemPartSCKVMValidator : MiraCalBaseValidator<SystemPartSCKVM>
    {
        /// <summary>
        /// Applies the same conditional checks as the location validator, but without
        /// SensorLocation.
        /// </summary>
        public SystemPartSCKVMValidator()
        {
            RuleFor(x => x.PartNumber).NotEmpty().WithMessage("RuleReq_PartNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).Length(0, 15).WithMessage("RuleMaxLen_PartNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false);

            RuleFor(x => x.SerialNumber).NotEmpty().WithMessage("RuleReq_SerialNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).Length(0, 15).WithMessage("RuleMaxLen_SerialNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false);

            RuleFor(x => x.SmartKey).NotEmpty().WithMessage("RuleReq_SmartKey").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).Length(0, 15).WithMessage("RuleMaxLen_SmartKey").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false);
        }
    }
}
