using System;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    /// <summary>
    /// Instrument identified by manufacturer, model and serial number, with its last and next calibration dates.
    /// </summary>
    public class SystemPartManDate2VM : SystemPartInfoBaseVM
    {
        protected SystemPartManDate2VM()
        {
        }

        public SystemPartManDate2VM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }

        public override object ToModel()
        {
            return _mapper.Map<SystemPartManDate2VM, PRIRONOR.Certificates.PCC.Models.SystemPart.SystemPartManDate2>(this, _certificateDataFactory.CreateSystemPartManDate2());
        }

        private string _Manufacturer;
        public string Manufacturer
        {
            get { return _Manufacturer; }
            set { SetValue(ref _Manufacturer, value, () => this.Manufacturer); }
        }

        private string _Model;
        public string Model
        {
            get { return _Model; }
            set { SetValue(ref _Model, value, () => this.Model); }
        }

        private string _SerialNumber;
        public string SerialNumber
        {
            get { return _SerialNumber; }
            set { SetValue(ref _SerialNumber, value, () => this.SerialNumber); }
        }

        private DateTime? _LastCalibrated;
        public DateTime? LastCalibrated
        {
            get { return _LastCalibrated; }
            set { SetValue(ref _LastCalibrated, value, () => this.LastCalibrated); }
        }

        private DateTime? _CalibrationDue;
        public DateTime? CalibrationDue
        {
            get { return _CalibrationDue; }
            set { SetValue(ref _CalibrationDue, value, () => this.CalibrationDue); }
        }
    }
}
