/*
 * Models a software system part for editing and validation. SystemPartSWVM holds SoftwareVersion
 * with change notification. When the parent raises a save, the mapper copies this view model onto
 * a new SystemPartSW from the factory, and the result is appended to the certificate's system
 * parts. The validator requires PartNumber, SerialNumber and SoftwareVersion, each at most 15
 * characters, but only while the root parent is a CustomerVM whose IsModelValid is true.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using System.Windows;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class SystemPartSWVM : SystemPartVM
    {
        /// <summary>
        /// Also handed to the base constructor; stored here for ParentSaved.
        /// </summary>
        private readonly PRIRONOR.Certificates.PSCR.Models.Factories.ICertificateDataFactory _certificateDataFactory;
        private string _softwareVersion;

        public SystemPartSWVM(PRIRONOR.Certificates.PSCR.Models.IPSCRCertificate certificate, PRIRONOR.Certificates.Common.IoC.IProxy proxy, NorreRo.Core.ICertificateNavigation navigation, PRIRONOR.Certificates.Common.Utils.ILanguageInstance language, string screenName, NorreRo.Core.Processes.IDateTimeFormatProvider dateTimeFormatProvider, PRIRONOR.TypeMapping.ITypeMapper mapper, PRIRONOR.Certificates.PSCR.Models.Factories.ICertificateDataFactory certificateDataFactory, BaseVM<PRIRONOR.Certificates.PSCR.Models.IPSCRCertificate> parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
            _certificateDataFactory = certificateDataFactory;
        }

        public override void InitializeViewModel()
        {

        }

        /// <summary>
        /// Each save event appends one new SystemPartSW, built from the current field values at
        /// that moment.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<PRIRONOR.Certificates.PSCR.Models.IPSCRCertificate> args)
        {
            CurrentCertificate.SystemDefinitionData.SystemParts.Add(_mapper.Map<SystemPartSWVM, PRIRONOR.Certificates.PSCR.Models.SystemPart.SystemPartSW>(this, _certificateDataFactory.CreateSystemPartSw()));
        }

        public string SoftwareVersion
        {
            get
            {
                return _softwareVersion;
            }
            set
            {
                // String equality compares by value, so setting the same text again raises no
                // PropertyChanged.
                if (_softwareVersion == value)
                {
                    return;
                }
                _softwareVersion = value;
                RaisePropertyChanged(() => SoftwareVersion);
            }
        }
    }

    public class SystemPartSWVMValidator : MiraCalBaseValidator<SystemPartSWVM>
    {
        public SystemPartSWVMValidator()
        {
            RuleFor(x => x.PartNumber).NotEmpty().WithMessage("RuleReq_PartNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).Length(0, 15).WithMessage("RuleMaxLen_PartNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false);

            RuleFor(x => x.SerialNumber).NotEmpty().WithMessage("RuleReq_SerialNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).Length(0, 15).WithMessage("RuleMaxLen_SerialNumber").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false);

            // A null or empty version fails with RuleReq_SoftwareVersion, and a 20-character one
            // fails with RuleMaxLen_SoftwareVersion. Neither fires if the root parent is not a
            // CustomerVM with IsModelValid true.
            RuleFor(x => x.SoftwareVersion).NotEmpty().WithMessage("RuleReq_SoftwareVersion").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false).Length(0, 15).WithMessage("RuleMaxLen_SoftwareVersion").When(vm => (vm.GetRootParent() as CustomerVM)?.IsModelValid ?? false);
        }
    }
}
