/*
 * Holds the identification and calibration fields of a transmitter under test, and writes them
 * into the current certificate when its parent saves. The constructor only forwards its
 * dependencies, so every field starts null. On save the instance is mapped onto a new
 * SystemPartInfoTransmitterUnderTest5000TOC from the factory. The result is appended to the
 * Information or InstrumentType list picked by the parent's type, with no editing flag gating it.
 * Each property setter raises PropertyChanged only when the value actually changes.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoTransmitterUnderTest;
using PRIRONOR.TypeMapping;
using System;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartInfoTransmitterUnderTest5000TOCVM : SystemPartInfoBaseVM
    {
        private string _model;
        private string _partNumber;
        private string _serialNumber;
        private string _tag;
        private string _softwareVersion;
        private DateTime? _lastCalibrated;
        private DateTime? _calibrationDue;

        /// <summary>
        /// Keeps no state of its own; every dependency is handed unchanged to the base constructor.
        /// </summary>
        public SystemPartInfoTransmitterUnderTest5000TOCVM(IPPMCertificate certificate,
            IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
            BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider,
                mapper, certificateDataFactory, parentVm)
        {

        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            // A parent of any other type leaves the certificate untouched.
            switch (ParentVM)
            {
                case SystemDefinitionInformationVM _:
                    // The factory creates an empty target, the mapper fills it from this view
                    // model, and the result is appended, so each save adds one more entry to
                    // Information.
                    CurrentCertificate.SystemDefinition.Information.Add(
                        _mapper.Map<SystemPartInfoTransmitterUnderTest5000TOCVM, SystemPartInfoTransmitterUnderTest5000TOC>(
                            this, _certificateDataFactory.CreateSystemPartInfoTransmitterUnderTest5000Toc()));
                    break;
                case SystemDefinitionInstrumentTypeVM _:
                    // Same mapping as above, appended to InstrumentType instead.
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(
                        _mapper.Map<SystemPartInfoTransmitterUnderTest5000TOCVM, SystemPartInfoTransmitterUnderTest5000TOC>(
                            this, _certificateDataFactory.CreateSystemPartInfoTransmitterUnderTest5000Toc()));
                    break;
            }
        }

        public string Model
        {
            get => _model;
            set
            {
                // String equality here is ordinal and case-sensitive, so changing "abc" to "ABC"
                // still raises a notification.
                if (_model == value)
                {
                    return;
                }

                _model = value;
                RaisePropertyChanged(nameof(Model));
            }
        }

        public string PartNumber
        {
            get => _partNumber;
            set
            {
                if (_partNumber == value)
                {
                    return;
                }

                _partNumber = value;
                RaisePropertyChanged(nameof(PartNumber));
            }
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set
            {
                if (_serialNumber == value)
                {
                    return;
                }

                _serialNumber = value;
                RaisePropertyChanged(nameof(SerialNumber));
            }
        }

        public string Tag
        {
            get => _tag;
            set
            {
                if (_tag == value)
                {
                    return;
                }

                _tag = value;
                RaisePropertyChanged(nameof(Tag));
            }
        }

        public string SoftwareVersion
        {
            get => _softwareVersion;
            set
            {
                if (_softwareVersion == value)
                {
                    return;
                }

                _softwareVersion = value;
                RaisePropertyChanged(nameof(SoftwareVersion));
            }
        }

        public DateTime? LastCalibrated
        {
            get => _lastCalibrated;
            set
            {
                // Nullable comparison treats two nulls as equal, so clearing an already empty date
                // raises nothing. A date differing only in its time of day does raise a
                // notification.
                if (_lastCalibrated == value)
                {
                    return;
                }

                _lastCalibrated = value;
                RaisePropertyChanged(nameof(LastCalibrated));
            }
        }

        public DateTime? CalibrationDue
        {
            get => _calibrationDue;
            set
            {
                if (_calibrationDue == value)
                {
                    return;
                }

                _calibrationDue = value;
                RaisePropertyChanged(nameof(CalibrationDue));
            }
        }
    }
}
