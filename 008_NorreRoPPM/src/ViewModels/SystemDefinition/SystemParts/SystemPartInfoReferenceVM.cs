/*
 * Holds a reference instrument's model, part number, serial number and calibration dates for
 * editing, and writes them into the certificate's system definition on ParentSaved. The text and
 * nullable date setters store the value and raise change notifications only on a real change.
 * ParentSaved maps this object onto a factory-made SystemPartInfoReference and adds it to the
 * Information or InstrumentType list, depending on the parent view model's type.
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
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
using PRIRONOR.TypeMapping;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartInfoReferenceVM : SystemPartInfoBaseVM
    {
        public SystemPartInfoReferenceVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, 
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm) 
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, 
                  certificateDataFactory, parentVm) { }

        /// <summary>
        /// Sender and args are unused. The mapper receives this view model as source and the
        /// factory's SystemPartInfoReference as target, and each call adds one mapped entry to the
        /// chosen list.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            switch (ParentVM)
            {
                case SystemDefinitionInformationVM vm:
                    CurrentCertificate.SystemDefinition.Information.Add(_mapper.Map<SystemPartInfoReferenceVM, SystemPartInfoReference>(
                        this, _certificateDataFactory.CreateSystemPartInfoReference()));
                    break;
                case SystemDefinitionInstrumentTypeVM vm2:
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(_mapper.Map<SystemPartInfoReferenceVM, SystemPartInfoReference>(
                        this, _certificateDataFactory.CreateSystemPartInfoReference()));
                    break;
                // A null ParentVM or an unlisted parent type skips the save entirely.
                default:
                    return;
            }
        }
        private string _model;

        public string Model
        {
            get { return _model; }
            set
            {
                // Equal strings return early, so no change notification is raised for an unchanged
                // model.
                if (_model == value)
                    return;

                _model = value;
                RaisePropertyChanged(nameof(Model));
            }
        }

        private string _partNumber;

        public string PartNumber
        {
            get { return _partNumber; }
            set
            {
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

        /// <summary>
        /// Null means no date has been entered; the validator requires a value unless the part
        /// matches its loose-screen condition.
        /// </summary>
        private DateTime? _lastCalibrated;

        public DateTime? LastCalibrated
        {
            get { return _lastCalibrated; }
            set
            {
                // Nullable comparison: null equals null, null differs from any date, and two dates
                // compare by their DateTime value, so setting the same date again raises nothing.
                if (_lastCalibrated == value)
                    return;

                _lastCalibrated = value;
                RaisePropertyChanged(nameof(LastCalibrated));
            }
        }

        /// <summary>
        /// Stored independently of LastCalibrated; setting one never changes the other.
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


    }
}
