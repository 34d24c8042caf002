/*
 * Holds the editable fields of one sensor-under-test entry and writes them into the certificate
 * when the parent screen saves. It has eleven bindable properties, six of which are firmware or
 * hardware version strings. Every setter stores the value and raises a change notification only
 * when the value differs. ParentSaved builds a new model object through the data factory and lets
 * the mapper fill it from this view model. It then appends the object to the system definition's
 * Information or InstrumentType list, depending on the parent view model's type.
 */
namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    using System;
    using System.Windows;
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

    public class SystemPartInfoSensorUnderTest450TOCVM : SystemPartInfoBaseVM
    {
        private string _partNumber;
        private string _serialNumber;
        private string _tag;
        private DateTime? _lastCalibrated;
        private DateTime? _calibrationDue;
        private string _controlFirmwareVersion;
        private string _commFirmwareVersion;
        private string _tOCFirmwareVersion;
        private string _toCHardwareVersion;
        private string _dCSFirmwareVersion;
        private string _uSBFirmwareVersion;

        /// <summary>
        /// Passes every dependency to the base unchanged. All eleven backing fields start as null,
        /// so a new entry holds no values until they are set.
        /// </summary>
        public SystemPartInfoSensorUnderTest450TOCVM(IPPMCertificate certificate, IProxy proxy, 
            ICertificateNavigation navigation, ILanguageInstance language, string screenName, 
            IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, 
            ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, 
                dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {}

        /// <summary>
        /// Called on the parent's save. A SystemDefinitionInformationVM parent sends the entry to
        /// Information, a SystemDefinitionInstrumentTypeVM parent sends it to InstrumentType, and
        /// any other parent adds nothing. The factory call sits inside each branch, so a model
        /// object is created only when the parent type matches.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            switch (ParentVM)
            {
                case SystemDefinitionInformationVM vm:

                    CurrentCertificate.SystemDefinition.Information.Add(
                        _mapper.Map<SystemPartInfoSensorUnderTest450TOCVM, SystemPartInfoSensorUnderTest450TOC>(
                            this, _certificateDataFactory.CreateSystemPartInfoSensorUnderTest450Toc()));
                    break;

                // Builds the entry the same way as the Information branch; only the destination
                // list differs.
                case SystemDefinitionInstrumentTypeVM vm:
                    
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(
                        _mapper.Map<SystemPartInfoSensorUnderTest450TOCVM, SystemPartInfoSensorUnderTest450TOC>(
                            this, _certificateDataFactory.CreateSystemPartInfoSensorUnderTest450Toc()));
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
                // setting "X-100" twice raises it once. String == compares contents, and null
                // equals null.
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

        public string ControlFirmwareVersion
        {
            get => _controlFirmwareVersion;
            set
            {
                // This view model applies no format check to version strings. Any text, including
                // null or empty, is stored as given, and only a changed value triggers a
                // notification.
                if (_controlFirmwareVersion == value) return;
                _controlFirmwareVersion = value;
                RaisePropertyChanged();
            }
        }

        public string CommFirmwareVersion
        {
            get => _commFirmwareVersion;
            set
            {
                if (_commFirmwareVersion == value) return;
                _commFirmwareVersion = value;
                RaisePropertyChanged();
            }
        }

        public string TOCFirmwareVersion
        {
            get => _tOCFirmwareVersion;
            set
            {
                if (_tOCFirmwareVersion == value) return;
                _tOCFirmwareVersion = value;
                RaisePropertyChanged();
            }
        }

        public string TOCHardwareVersion
        {
            get => _toCHardwareVersion;
            set
            {
                if (_toCHardwareVersion == value) return;
                _toCHardwareVersion = value;
                RaisePropertyChanged();
            }
        }

        public string DCSFirmwareVersion
        {
            get => _dCSFirmwareVersion;
            set
            {
                if (_dCSFirmwareVersion == value) return;
                _dCSFirmwareVersion = value;
                RaisePropertyChanged();
            }
        }

        public string USBFirmwareVersion
        {
            get => _uSBFirmwareVersion;
            set
            {
                if (_uSBFirmwareVersion == value) return;
                _uSBFirmwareVersion = value;
                RaisePropertyChanged();
            }
        }
    }
}
