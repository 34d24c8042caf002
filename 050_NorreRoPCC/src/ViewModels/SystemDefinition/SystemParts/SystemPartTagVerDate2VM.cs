/*
 * Holds a system part's part number, serial number and tag, its two calibration dates, and seven
 * version strings: software, control, communication, TOC firmware, TOC hardware, DCS and USB.
 * ToModel maps them to a SystemPartTagVerDate2 model. String setters store and notify only on a
 * real change, compared ordinally, while the two DateTime? setters store and notify on every
 * assignment. Nothing here checks content or format, so any text, empty or null, is stored as
 * given, and the two dates are not compared with each other.
 */
using System;
using System.Collections.Generic;

using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartTagVerDate2VM : SystemPartInfoBaseVM
    {
        #region "Constructor"

        /// <summary>
        /// Takes no dependencies; any state comes from the parameterless base constructor.
        /// </summary>
        protected SystemPartTagVerDate2VM() : base()
        {

        }

        /// <summary>
        /// Forwards all nine arguments to the base unchanged; the mapper and factory that ToModel
        /// uses come from there.
        /// </summary>
        public SystemPartTagVerDate2VM(IPCCCertificate certificate,
                                       IProxy proxy,
                                       ICertificateNavigation navigation,
                                       ILanguageInstance language,
                                       string screenName,
                                       IDateTimeFormatProvider dateTimeFormatProvider,
                                       ITypeMapper mapper,
                                       ICertificateDataFactory certificateDataFactory,
                                       BaseVM<IPCCCertificate> parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {

        }

        /// <summary>
        /// Maps this view model onto the object from CreateSystemPartTagVerDate2. The result is
        /// returned as object, so a caller that needs the model type has to cast it.
        /// </summary>
        public override object ToModel()
        {
            return _mapper.Map<SystemPartTagVerDate2VM, PRIRONOR.Certificates.PCC.Models.SystemPart.SystemPartTagVerDate2>(this, _certificateDataFactory.CreateSystemPartTagVerDate2());
        }

        #endregion

        #region "Properties"

        string _PartNumber;
        public string PartNumber
        {
            get { return _PartNumber; }
            set
            {
               
                // EqualityComparer<string>.Default is ordinal and null-safe. "ab" over "ab" is
                // silent, while "AB" over "ab" notifies, and so does "" over null.
                if (!EqualityComparer<string>.Default.Equals(value, _PartNumber))
                {
                    _PartNumber = value;
                    RaisePropertyChanged("PartNumber");
                }
            }
        }
        string _SerialNumber;
        public string SerialNumber
        {
            get { return _SerialNumber; }
            set
            {
               
                if (!EqualityComparer<string>.Default.Equals(value, _SerialNumber))
                {
                    _SerialNumber = value;
                    RaisePropertyChanged("SerialNumber");
                }
            }
        }
        string _Tag;
        public string Tag
        {
            get { return _Tag; }
            set
            {
               
                if (!EqualityComparer<string>.Default.Equals(value, _Tag))
                {
                    _Tag = value;
                    RaisePropertyChanged("Tag");
                }
            }
        }
        DateTime? _LastCalibrated;
        public DateTime? LastCalibrated
        {
            get { return _LastCalibrated; }
            set
            {
                // There is no equality check: assigning the same date, or null again, still raises
                // LastCalibrated.
                _LastCalibrated = value;
                RaisePropertyChanged("LastCalibrated");
            }
        }
        DateTime? _CalibrationDue;
        public DateTime? CalibrationDue
        {
            get { return _CalibrationDue; }
            set
            {
                // Stored as given, with no ordering check against LastCalibrated, so a due date
                // earlier than the last calibration is accepted here.
                _CalibrationDue = value;
                RaisePropertyChanged("CalibrationDue");
            }
        }
        string _SoftwareVersion;
        public string SoftwareVersion
        {
            get { return _SoftwareVersion; }
            set
            {
               
                // Version strings are free text and no format is parsed. "1.2" and "1.2.0" are
                // different values, and switching between them notifies.
                if (!EqualityComparer<string>.Default.Equals(value, _SoftwareVersion))
                {
                    _SoftwareVersion = value;
                    RaisePropertyChanged("SoftwareVersion");
                }
            }
        }
        string _ControlFirmwareVersion;
        public string ControlFirmwareVersion
        {
            get { return _ControlFirmwareVersion; }
            set
            {
               
                // Uses the same ordinal change check as the other version strings. The control
                // firmware value is independent of SoftwareVersion, and nothing keeps the two in
                // sync.
                if (!EqualityComparer<string>.Default.Equals(value, _ControlFirmwareVersion))
                {
                    _ControlFirmwareVersion = value;
                    RaisePropertyChanged("ControlFirmwareVersion");
                }
            }
        }
        string _CommFirmwareVersion;
        public string CommFirmwareVersion
        {
            get { return _CommFirmwareVersion; }
            set
            {
               
                if (!EqualityComparer<string>.Default.Equals(value, _CommFirmwareVersion))
                {
                    _CommFirmwareVersion = value;
                    RaisePropertyChanged("CommFirmwareVersion");
                }
            }
        }
        string _TOCFirmwareVersion;
        public string TOCFirmwareVersion
        {
            get { return _TOCFirmwareVersion; }
            set
            {
               
                // Only an exact text change notifies. TOC firmware and TOC hardware versions are
                // kept in separate fields with no link between them.
                if (!EqualityComparer<string>.Default.Equals(value, _TOCFirmwareVersion))
                {
                    _TOCFirmwareVersion = value;
                    RaisePropertyChanged("TOCFirmwareVersion");
                }
            }
        }
        string _TOCHardwareVersion;
        public string TOCHardwareVersion
        {
            get { return _TOCHardwareVersion; }
            set
            {
               
                if (!EqualityComparer<string>.Default.Equals(value, _TOCHardwareVersion))
                {
                    _TOCHardwareVersion = value;
                    RaisePropertyChanged("TOCHardwareVersion");
                }
            }
        }
        string _DCSFirmwareVersion;
        public string DCSFirmwareVersion
        {
            get { return _DCSFirmwareVersion; }
            set
            {
               
                // Same guarded pattern: only a differing string reaches RaisePropertyChanged with
                // "DCSFirmwareVersion".
                if (!EqualityComparer<string>.Default.Equals(value, _DCSFirmwareVersion))
                {
                    _DCSFirmwareVersion = value;
                    RaisePropertyChanged("DCSFirmwareVersion");
                }
            }
        }
        string _USBFirmwareVersion;
        public string USBFirmwareVersion
        {
            get { return _USBFirmwareVersion; }
            set
            {
               
                // The last property uses the same ordinal change check, and the literal
                // "USBFirmwareVersion" must be kept equal to the property name if it is renamed.
                if (!EqualityComparer<string>.Default.Equals(value, _USBFirmwareVersion))
                {
                    _USBFirmwareVersion = value;
                    RaisePropertyChanged("USBFirmwareVersion");
                }
            }
        }

        #endregion
    }
}
