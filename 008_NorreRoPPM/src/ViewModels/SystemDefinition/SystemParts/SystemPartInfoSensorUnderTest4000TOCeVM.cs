/*
 * Holds the editable details of a sensor under test (part number, serial number, tag, software
 * version and calibration dates) and copies them into the certificate's system definition when
 * ParentSaved runs. Every setter stores its value and raises a property-change notification only
 * when the value actually changes. ParentSaved picks the target list from the parent view model's
 * runtime type and adds a factory-created SystemPartInfoSensorUnderTest4000TOCe filled by the
 * mapper from this object.
 */
using System;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
using PRIRONOR.TypeMapping;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    /// <summary>
    /// Unlike the housing and reference view models it has no Model property; the part is
    /// identified by part number, serial number and tag.
    /// </summary>
    public class SystemPartInfoSensorUnderTest4000TOCeVM : SystemPartInfoBaseVM
    {
        public SystemPartInfoSensorUnderTest4000TOCeVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, 
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm) 
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, 
                  certificateDataFactory, parentVm) { }

        /// <summary>
        /// Sender and args are not used. Each call maps the current property values onto the object
        /// the factory returns and adds it, so two saves add two entries.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            switch (ParentVM)
            {
                // Only the runtime type of ParentVM is tested; vm and vm2 are never read.
                case SystemDefinitionInformationVM vm:
                    CurrentCertificate.SystemDefinition.Information.Add(_mapper.Map<SystemPartInfoSensorUnderTest4000TOCeVM, SystemPartInfoSensorUnderTest4000TOCe>(
                        this, _certificateDataFactory.CreateSystemPartInfoSensorUnderTest4000ToCe()));
                    break;
                case SystemDefinitionInstrumentTypeVM vm2:
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(_mapper.Map<SystemPartInfoSensorUnderTest4000TOCeVM, SystemPartInfoSensorUnderTest4000TOCe>(
                        this, _certificateDataFactory.CreateSystemPartInfoSensorUnderTest4000ToCe()));
                    break;
                // Null or any other parent matches neither case, so nothing is added.
                default:
                    return;
            }
        }
        private string _partNumber;

        public string PartNumber
        {
            get { return _partNumber; }
            set
            {
                // Same-value guard: string equality is by content, so re-entering identical text
                // does not notify bindings.
                if (_partNumber == value)
                    return;

                _partNumber = value;
                RaisePropertyChanged(nameof(PartNumber));
            }
        }
        private string _serialNumber;

        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                if (_serialNumber == value)
                    return;

                _serialNumber = value;
                RaisePropertyChanged(nameof(SerialNumber));
            }
        }

        private string _tag;

        public string Tag
        {
            get { return _tag; }
            set
            {
                if (_tag == value)
                    return;

                _tag = value;
                RaisePropertyChanged(nameof(Tag));
            }
        }

        /// <summary>
        /// Left null until a date is set. Null compares equal to null in the guard below, so
        /// clearing an already empty date raises nothing.
        /// </summary>
        private DateTime? _lastCalibrated;

        public DateTime? LastCalibrated
        {
            get { return _lastCalibrated; }
            set
            {
                if (_lastCalibrated == value)
                    return;

                _lastCalibrated = value;
                RaisePropertyChanged(nameof(LastCalibrated));
            }
        }

        /// <summary>
        /// Kept separate from LastCalibrated; setting one does not touch the other.
        /// </summary>
        private DateTime? _calibrationDue;

        public DateTime? CalibrationDue
        {
            get { return _calibrationDue; }
            set
            {
                if (_calibrationDue == value)
                    return;

                _calibrationDue = value;
                RaisePropertyChanged(nameof(CalibrationDue));
            }
        }

        /// <summary>
        /// Plain text like the other string fields; an empty or null value is stored as given.
        /// </summary>
        private string _softwareVersion;

        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            set
            {
                if (_softwareVersion == value)
                    return;

                _softwareVersion = value;
                RaisePropertyChanged(nameof(SoftwareVersion));
            }
        }



    }
}
