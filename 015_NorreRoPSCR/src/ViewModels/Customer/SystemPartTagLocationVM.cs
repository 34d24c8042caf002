/*
 * Models a system part identified by sensor tag, firmware or software version, and sensor
 * location. The three string properties notify bound views when they change. When the parent view
 * model raises a save, ParentSaved maps this instance onto a new SystemPartTagLocation from the
 * factory and appends it to the certificate's system parts.
 */
using NorreRo.Core.ViewModels;
using System.Windows;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class SystemPartTagLocationVM : SystemPartVM
    {
        /// <summary>
        /// Also passed to the base constructor; kept for creating the model in ParentSaved.
        /// </summary>
        private readonly PRIRONOR.Certificates.PSCR.Models.Factories.ICertificateDataFactory _certificateDataFactory;
        private string _sensorTag;
        private string _firmwareSoftwareVersion;
        private string _sensorLocation;

        public SystemPartTagLocationVM(PRIRONOR.Certificates.PSCR.Models.IPSCRCertificate certificate, PRIRONOR.Certificates.Common.IoC.IProxy proxy, NorreRo.Core.ICertificateNavigation navigation, PRIRONOR.Certificates.Common.Utils.ILanguageInstance language, string screenName, NorreRo.Core.Processes.IDateTimeFormatProvider dateTimeFormatProvider, PRIRONOR.TypeMapping.ITypeMapper mapper, PRIRONOR.Certificates.PSCR.Models.Factories.ICertificateDataFactory certificateDataFactory, BaseVM<PRIRONOR.Certificates.PSCR.Models.IPSCRCertificate> parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
            _certificateDataFactory = certificateDataFactory;
        }

        /// <summary>
        /// No setup runs here; the fields stay null until they are set through the properties.
        /// </summary>
        public override void InitializeViewModel()
        {

        }

        protected override void ParentSaved(object sender, SavedEventArgs<PRIRONOR.Certificates.PSCR.Models.IPSCRCertificate> args)
        {
            // The factory supplies the target object and the mapper fills it from this instance,
            // so the appended entry reflects the property values at save time.
            CurrentCertificate.SystemDefinitionData.SystemParts.Add(_mapper.Map<SystemPartTagLocationVM, PRIRONOR.Certificates.PSCR.Models.SystemPart.SystemPartTagLocation>(this, _certificateDataFactory.CreateSystemPartTagLocation()));
        }

        public string SensorTag
        {
            get
            {
                return _sensorTag;
            }
            set
            {
                // As in the other setters, an unchanged value, null included, returns early and
                // raises no notification.
                if (_sensorTag == value)
                {
                    return;
                }
                _sensorTag = value;
                RaisePropertyChanged(() => SensorTag);
            }
        }

        public string FirmwareSoftwareVersion
        {
            get
            {
                return _firmwareSoftwareVersion;
            }
            set
            {
                if (_firmwareSoftwareVersion == value)
                {
                    return;
                }
                _firmwareSoftwareVersion = value;
                RaisePropertyChanged(() => FirmwareSoftwareVersion);
            }
        }

        public string SensorLocation
        {
            get
            {
                return _sensorLocation;
            }
            set
            {
                if (_sensorLocation == value)
                {
                    return;
                }
                _sensorLocation = value;
                RaisePropertyChanged(() => SensorLocation);
            }
        }
    }
}
