/*
 * Represents one system part that holds a smart key and a sensor location. When the parent saves,
 * the part maps itself onto a new SystemPartSCKLocation from the data factory and appends it to
 * the certificate's system definition parts. The GPRO500 screen empties that list during its own
 * save.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class SystemPartSCKLocationVM : SystemPartVM
    {
        private readonly ICertificateDataFactory _certificateDataFactory;
        private string _smartKey;
        private string _sensorLocation;
        
        public SystemPartSCKLocationVM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, 
            BaseVM<IPSCRCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
            _certificateDataFactory = certificateDataFactory;
        }

        /// <summary>
        /// Because this override is empty, base initialization does not run for this part; its
        /// values are set by the mapper when the parent screen creates part view models.
        /// </summary>
        public override void InitializeViewModel() { }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            // CurrentCertificate.SystemDefinitionData must already be set, or this dereference
            // fails; each save call adds one new item.
            CurrentCertificate.SystemDefinitionData.SystemParts.Add(_mapper.Map<SystemPartSCKLocationVM, SystemPartSCKLocation>(this, _certificateDataFactory.CreateSystemPartSckLocation()));
        }
        
        public string SmartKey
        {
            get { return _smartKey; }
            set
            {
                // Assigning an equal value returns early without notifying, and SensorLocation
                // behaves the same way.
                if (_smartKey == value)
                    return;
                _smartKey = value;
                RaisePropertyChanged(() => SmartKey);
            }
        }

        public string SensorLocation
        {
            get { return _sensorLocation; }
            set
            {
                if (_sensorLocation == value)
                    return;
                _sensorLocation = value;
                RaisePropertyChanged(() => SensorLocation);
            }
        }
    }
}
