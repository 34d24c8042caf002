/*
 * Lets the user edit a software part of a certificate's system definition: part number, serial
 * number and software version. It adds the part to the certificate when the parent view model
 * saves. ParentSaved chooses the target list, Information or InstrumentType, from the parent view
 * model's runtime type, then maps the view model onto a new model object from the data factory.
 * The validator requires all three fields and limits each to 15 characters.
 */
using Castle.Core.Logging;
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
using PRIRONOR.TypeMapping;


namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartInfoSoftwareVM : SystemPartInfoBaseVM
    {
        #region WPF Stuff

        private string _partNumber;
        private string _serialNumber;
        private string _softwareVersion;

        #endregion

        #region Constructor

        public SystemPartInfoSoftwareVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm) 
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }
        /// <summary>
        /// Only these two parent types are handled; under any other parent nothing is added. A new
        /// model object is created for each call, so the mapper fills an empty target and each call
        /// appends another entry.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            switch (ParentVM)
            {
                case SystemDefinitionInformationVM _:
                    CurrentCertificate.SystemDefinition.Information.Add(_mapper.Map<SystemPartInfoSoftwareVM, SystemPartInfoSoftware>(
                        this, _certificateDataFactory.CreateSystemPartInfoSoftware()));
                    break;
                case SystemDefinitionInstrumentTypeVM _:
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(_mapper.Map<SystemPartInfoSoftwareVM, SystemPartInfoSoftware>(
                        this, _certificateDataFactory.CreateSystemPartInfoSoftware()));
                    break;
            }
        }

        #endregion

        #region Properties
        public string PartNumber
        {
            get => _partNumber;
            set
            {
                // Returns early when the text is unchanged, so no change notification fires for a
                // repeated value.
                if (_partNumber == value) return;
                _partNumber = value;
                RaisePropertyChanged(nameof(PartNumber));
            }
        }
        public string SerialNumber
        {
            get => _serialNumber;
            set
            {
                if (_serialNumber == value) return;
                _serialNumber = value;
                RaisePropertyChanged(nameof(SerialNumber));
            }
        }
        public string SoftwareVersion
        {
            get => _softwareVersion;
            set
            {
                if (_softwareVersion == value) return;
                _softwareVersion = value;
                RaisePropertyChanged(nameof(SoftwareVersion));

            }
        }
        #endregion
    }

    public class SystemPartInfoSoftwareVMValidator : MiraCalBaseValidator<SystemPartInfoSoftwareVM>
    {
        public SystemPartInfoSoftwareVMValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only text. For a null value only the
            // required message appears, because the length check lets null pass.
            RuleFor(x => x.PartNumber)
                .NotEmpty().WithMessage("RuleReq_PartNumber")
                .Length(0, 15).WithMessage("RuleMaxLen_PartNumber");

            RuleFor(x => x.SerialNumber)
                .NotEmpty().WithMessage("RuleReq_SerialNumber")
                .Length(0, 15).WithMessage("RuleMaxLen_SerialNumber");

            // Length(0, 15) rejects anything over 15 characters, so a 16-character version string
            // fails with RuleMaxLen_SoftwareVersion.
            RuleFor(x => x.SoftwareVersion)
                .NotEmpty().WithMessage("RuleReq_SoftwareVersion")
                .Length(0, 15).WithMessage("RuleMaxLen_SoftwareVersion");
        }
    }

}
