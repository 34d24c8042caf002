/*
 * Holds the editable fields of one sensor-under-test entry as a bindable view model, and copies
 * them into the certificate's system definition when the parent screen saves. Each property setter
 * stores the value and raises a change notification only when the value differs. ParentSaved maps
 * the whole view model onto a new model object from the data factory. It then appends that object
 * to one of two lists, chosen by the parent view model's type. The validator class below checks
 * all six properties: each is required, and the four text fields are capped at 15 characters.
 */
namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    using System;
    using FluentValidation;
    using VALTEMEX.WPF.Core.DataModels;
    using NorreRo.Core;
    using NorreRo.Core.Common;
    using NorreRo.Core.Processes;
    using NorreRo.Core.ViewModels;
    using PRIRONOR.Certificates.Common.IoC;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.PPM.Models.Contracts;
    using PRIRONOR.Certificates.PPM.Models.Factories;
    using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
    using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
    using PRIRONOR.TypeMapping;

    public class SystemPartInfoSensorUnderTest4000TOCVM : SystemPartInfoBaseVM
    {
        private string _partNumber;
        private string _serialNumber;
        private string _tag;
        private DateTime? _lastCalibrated;
        private DateTime? _calibrationDue;
        private string _softwareVersion;

        /// <summary>
        /// Adds no state of its own and passes every dependency to the base unchanged. The six
        /// backing fields start as null until something sets them.
        /// </summary>
        public SystemPartInfoSensorUnderTest4000TOCVM(IPPMCertificate certificate, IProxy proxy, 
            ICertificateNavigation navigation, ILanguageInstance language, string screenName, 
            IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, 
            ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, 
                dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {}

        /// <summary>
        /// Runs when the parent's save is reported, and the parent view model's runtime type picks
        /// the target list. Any other parent type leaves the certificate unchanged. The mapper
        /// fills a freshly created model object, so each call with a matching parent appends one
        /// new entry built from the current property values.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            switch (ParentVM)
            {
                case SystemDefinitionInformationVM vm:

                    CurrentCertificate.SystemDefinition.Information.Add(
                        _mapper.Map<SystemPartInfoSensorUnderTest4000TOCVM, SystemPartInfoSensorUnderTest4000TOC>(
                            this, _certificateDataFactory.CreateSystemPartInfoSensorUnderTest4000Toc()));
                    break;

                case SystemDefinitionInstrumentTypeVM vm:
                    
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(
                        _mapper.Map<SystemPartInfoSensorUnderTest4000TOCVM, SystemPartInfoSensorUnderTest4000TOC>(
                            this, _certificateDataFactory.CreateSystemPartInfoSensorUnderTest4000Toc()));
                    break;

                default:
                    break;
            }
        }

        public string PartNumber
        {
            get => _partNumber;
            set
            {
                // The equality guard skips the notification when the value is unchanged, so
                // setting "A1" twice raises it once. String == compares contents, and null equals
                // null.
                if (_partNumber == value) return;
                _partNumber = value;
                RaisePropertyChanged();
            }
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set
            {
                if (_serialNumber == value) return;
                _serialNumber = value;
                RaisePropertyChanged();
            }
        }

        public string Tag
        {
            get => _tag;
            set
            {
                if (_tag == value) return;
                _tag = value;
                RaisePropertyChanged();
            }
        }

        public DateTime? LastCalibrated
        {
            get => _lastCalibrated;
            set
            {
                // In this nullable comparison, null to null counts as unchanged. Null to a date,
                // or a date to null, counts as a change and notifies.
                if (_lastCalibrated == value) return;
                _lastCalibrated = value;
                RaisePropertyChanged();
            }
        }

        public DateTime? CalibrationDue
        {
            get => _calibrationDue;
            set
            {
                if (_calibrationDue == value) return;
                _calibrationDue = value;
                RaisePropertyChanged();
            }
        }

        public string SoftwareVersion
        {
            get => _softwareVersion;
            set
            {
                if (_softwareVersion == value) return;
                _softwareVersion = value;
                RaisePropertyChanged();
            }
        }
    }

    /// <summary>
    /// Each failing rule yields the text given to its WithMessage. NotEmpty rejects null, empty and
    /// whitespace-only strings, and for the nullable dates it rejects null or the default DateTime.
    /// Length(0, 15) lets an empty string pass, so NotEmpty is what catches it. A 16-character part
    /// number fails the length rule with RuleMaxLen_PartNumber.
    /// </summary>
    public class SystemPartInfoSensorUnderTest4000TOCVMValidator : MiraCalBaseValidator<SystemPartInfoSensorUnderTest4000TOCVM>
    {
        public SystemPartInfoSensorUnderTest4000TOCVMValidator()
        {
            RuleFor(x => x.PartNumber)
                .NotEmpty().WithMessage("RuleReq_PartNumber")
                .Length(0, 15).WithMessage("RuleMaxLen_PartNumber");

            RuleFor(x => x.SerialNumber)
                .NotEmpty().WithMessage("RuleReq_SerialNumber")
                .Length(0, 15).WithMessage("RuleMaxLen_SerialNumber");

            RuleFor(x => x.Tag)
                .NotEmpty().WithMessage("RuleReq_Tag")
                .Length(0, 15).WithMessage("RuleMaxLen_Tag");

            RuleFor(x => x.LastCalibrated)
                .NotEmpty().WithMessage("RuleReq_LastCalibrated");

            RuleFor(x => x.CalibrationDue)
                .NotEmpty().WithMessage("RuleReq_CalibrationDue");

            RuleFor(x => x.SoftwareVersion)
                .NotEmpty().WithMessage("RuleReq_SoftwareVersion")
                .Length(0, 15).WithMessage("RuleMaxLen_SoftwareVersion");
        }
    }
}
