/*
 * Holds the part number and serial number of a system part and hands them to the mapper to fill a
 * fresh part model. The validator requires both values only when the part is Mandatory.
 */
using FluentValidation;
using NorreRo.Core.Processes;
using NorreRo.Core.Attributes;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.PCC.Models.SystemPart;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Core;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartPartSerialVM : SystemPartInfoBaseVM
    {
        /// <summary>
        /// These backing fields are written only through the base Set helper, which gets each
        /// property's name.
        /// </summary>
        private string _PartNumber;
        private string _SerialNumber;

        /// <summary>
        /// The PartNumber for the screen
        /// </summary>
        [MiraCalImportExport(Order = 1)]
        public string PartNumber { get => _PartNumber; set => Set(ref _PartNumber, value, "PartNumber"); }

        /// <summary>
        /// The SerialNumber for the screen
        /// </summary>
        [MiraCalImportExport(Order = 2)]
        public string SerialNumber { get => _SerialNumber; set => Set(ref _SerialNumber, value, "SerialNumber"); }

        /// <summary>
        /// The parameterless form leaves the base dependencies unset; the public constructor passes
        /// all of them on unchanged.
        /// </summary>
        protected SystemPartPartSerialVM() { }

        public SystemPartPartSerialVM(IPCCCertificate certificate,
                                      IProxy proxy,
                                      ICertificateNavigation navigation,
                                      ILanguageInstance language,
                                      string screenName,
                                      IDateTimeFormatProvider dateTimeFormatProvider,
                                      ITypeMapper mapper,
                                      ICertificateDataFactory certificateDataFactory,
                                      BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        { }

        /// <summary>
        /// Updates the model from the current view model
        /// </summary>
        public override object ToModel()
        {
            // The factory supplies the target object on each call, so every ToModel returns a new
            // model filled from the current values.
            return _mapper.Map<SystemPartPartSerialVM, SystemPartPartSerial>(this, _certificateDataFactory.CreateSystemPartPartSerial());
        }
    }

    public class SystemPartPartSerialVMValidator : MiraCalBaseValidator<SystemPartPartSerialVM>
    {
        public SystemPartPartSerialVMValidator() : base()
        {
            // Skipped entirely when Mandatory is false; otherwise a null, empty or whitespace
            // value fails with its RuleReq_ message.
            RuleFor(x => x.PartNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_PartNumber");
            // The two rules run independently, so two blank fields give two failures.
            RuleFor(x => x.SerialNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_SerialNumber");
        }
    }
}
