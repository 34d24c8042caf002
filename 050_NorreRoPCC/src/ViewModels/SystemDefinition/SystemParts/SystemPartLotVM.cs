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
    /// Consumable identified by its lot number and manufacturing date.
    /// </summary>
    public class SystemPartLotVM : SystemPartInfoBaseVM
    {
        protected SystemPartLotVM()
        {
        }

        public SystemPartLotVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }

        public override object ToModel()
        {
            return _mapper.Map<SystemPartLotVM, PRIRONOR.Certificates.PCC.Models.SystemPart.SystemPartLot>(this, _certificateDataFactory.CreateSystemPartLot());
        }

        private string _LotNumber;
        public string LotNumber
        {
            get { return _LotNumber; }
            set { SetValue(ref _LotNumber, value, () => this.LotNumber); }
        }

        private DateTime? _ManufacturingDate;
        public DateTime? ManufacturingDate
        {
            get { return _ManufacturingDate; }
            set { SetValue(ref _ManufacturingDate, value, () => this.ManufacturingDate); }
        }
    }
}
