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
    /// Instrument identified by manufacturer, model, part and serial number, with its tag.
    /// </summary>
    public class SystemPartManTagVM : SystemPartInfoBaseVM
    {
        protected SystemPartManTagVM()
        {
        }

        public SystemPartManTagVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }

        public override object ToModel()
        {
            return _mapper.Map<SystemPartManTagVM, PRIRONOR.Certificates.PCC.Models.SystemPart.SystemPartManTag>(this, _certificateDataFactory.CreateSystemPartManTag());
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

        private string _PartNumber;
        public string PartNumber
        {
            get { return _PartNumber; }
            set { SetValue(ref _PartNumber, value, () => this.PartNumber); }
        }

        private string _SerialNumber;
        public string SerialNumber
        {
            get { return _SerialNumber; }
            set { SetValue(ref _SerialNumber, value, () => this.SerialNumber); }
        }

        private string _Tag;
        public string Tag
        {
            get { return _Tag; }
            set { SetValue(ref _Tag, value, () => this.Tag); }
        }
    }
}
