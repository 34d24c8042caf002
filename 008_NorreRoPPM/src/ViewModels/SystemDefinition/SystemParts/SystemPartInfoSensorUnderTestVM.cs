/*
 * Lets the user edit a sensor-under-test part of a certificate's system definition and copies it
 * into the certificate when the parent view model saves. The view model holds part number, serial
 * number, tag and two calibration dates, and each setter raises a change notification only when
 * the value actually changes. When the parent raises its saved event, ParentSaved maps the view
 * model onto a fresh model object from the data factory. It then appends that object to the list
 * that matches the parent's runtime type. The validator in the same file requires every field and
 * caps the three text fields at 15 characters.
 */
using System;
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
    public class SystemPartInfoSensorUnderTestVM : SystemPartInfoBaseVM
    {
        #region WPF Stuff
        private string _partNumber;
        private string _serialNumber;
        private string _tag;
        private DateTime? _lastCalibrated;
        private DateTime? _calibrationDue;
        #endregion

        #region Constructor

        public SystemPartInfoSensorUnderTestVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm) 
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }
        /// <summary>
        /// Runs after the parent view model saves. The mapper copies this view model's values into
        /// a new factory-created model object, so each call appends a new entry instead of updating
        /// an existing one.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            // The target list depends on the parent's runtime type. A parent of any other type
            // falls through both cases, and the part is not written to the certificate.
            switch (ParentVM)
            {
                case SystemDefinitionInformationVM _:
                    CurrentCertificate.SystemDefinition.Information.Add(_mapper.Map<SystemPartInfoSensorUnderTestVM, SystemPartInfoSensorUnderTest>(
                        this, _certificateDataFactory.CreateSystemPartInfoSensorUnderTest()));
                    break;
                case SystemDefinitionInstrumentTypeVM _:
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(_mapper.Map<SystemPartInfoSensorUnderTestVM, SystemPartInfoSensorUnderTest>(
                        this, _certificateDataFactory.CreateSystemPartInfoSensorUnderTest()));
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
                // The guard keeps bindings from being notified when the same text is set again.
                // String == compares by value, so an equal string held in a different instance
                // also returns early.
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
        public string Tag
        {
            get => _tag;
            set
            {
                if (_tag == value) return;
                _tag = value;
                RaisePropertyChanged(nameof(Tag));

            }
        }

        public DateTime? LastCalibrated
        {
            get => _lastCalibrated;
            set
            {
                // Lifted nullable equality: two nulls are equal, and a null never equals a date.
                // Two dates are equal only when both have a value and the values are the same, so
                // setting null twice raises nothing.
                if (_lastCalibrated == value) return;
                _lastCalibrated = value;
                RaisePropertyChanged(nameof(LastCalibrated));
            }
        }

        public DateTime? CalibrationDue
        {
            get => _calibrationDue;
            set
            {
                if (_calibrationDue == value) return;
                _calibrationDue = value;
                RaisePropertyChanged(nameof(CalibrationDue));
            }
        }
        #endregion

    }


    /// <summary>
    /// Every text field must be non-empty and at most 15 characters. Null, empty or whitespace-only
    /// text fails NotEmpty, and a 16-character part number fails with RuleMaxLen_PartNumber. The
    /// messages are given as keys, not as display text.
    /// </summary>
    public class SystemPartInfoSensorUnderTestVMValidator : MiraCalBaseValidator<SystemPartInfoSensorUnderTestVM>
    {
        public SystemPartInfoSensorUnderTestVMValidator()
        {
            // Both checks are chained on one rule. A null part number reports only the required
            // message, because the length check lets null through.
            RuleFor(x => x.PartNumber)
                .NotEmpty().WithMessage("RuleReq_PartNumber")
                .Length(0, 15).WithMessage("RuleMaxLen_PartNumber");

            RuleFor(x => x.SerialNumber)
                .NotEmpty().WithMessage("RuleReq_SerialNumber")
                .Length(0, 15).WithMessage("RuleMaxLen_SerialNumber");

            RuleFor(x => x.Tag)
                .NotEmpty().WithMessage("RuleReq_Tag")
                .Length(0, 15).WithMessage("RuleMaxLen_Tag");

            // A null date is rejected. Neither date gets a range check, and nothing checks that
            // CalibrationDue falls after LastCalibrated.
            RuleFor(x => x.LastCalibrated)
                .NotEmpty().WithMessage("RuleReq_LastCalibrated");
            RuleFor(x => x.CalibrationDue)
                .NotEmpty().WithMessage("RuleReq_CalibrationDue");
        }
    }
}
