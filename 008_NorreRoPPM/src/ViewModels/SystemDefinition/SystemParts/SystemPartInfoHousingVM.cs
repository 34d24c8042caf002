/*
 * Holds the editable housing fields of a system part (model, part number, serial number, tag and
 * sensor location) and copies them into the certificate's system definition when ParentSaved runs.
 * Each setter stores its value and raises a change notification. ParentSaved picks the target list
 * from the runtime type of the parent view model and maps this object onto a housing model
 * obtained from the factory.
 */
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
    public class SystemPartInfoHousingVM : SystemPartInfoBaseVM
    {
        public SystemPartInfoHousingVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, 
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm) 
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, 
                  certificateDataFactory, parentVm) { }

        /// <summary>
        /// Sender and args are not read; the outcome depends only on ParentVM and the current
        /// property values. Each call asks the factory for a SystemPartInfoHousing, fills it
        /// through the mapper and passes it to Add, so two calls add two entries.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            switch (ParentVM)
            {
                // Only the runtime type of ParentVM matters here; the pattern variables vm and vm2
                // are never read.
                case SystemDefinitionInformationVM vm:
                    CurrentCertificate.SystemDefinition.Information.Add(_mapper.Map<SystemPartInfoHousingVM, SystemPartInfoHousing>(
                        this, _certificateDataFactory.CreateSystemPartInfoHousing()));
                    break;
                case SystemDefinitionInstrumentTypeVM vm2:
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(_mapper.Map<SystemPartInfoHousingVM, SystemPartInfoHousing>(
                        this, _certificateDataFactory.CreateSystemPartInfoHousing()));
                    break;
                // A null ParentVM matches no type pattern and lands here, as does any other parent
                // type, leaving the certificate untouched.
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
                // Strings compare by content, so assigning the same text, or null over null,
                // returns before RaisePropertyChanged and bound controls get no redundant
                // notification.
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

        private string _sensorLocation;

        public string SensorLocation
        {
            get { return _sensorLocation; }
            set
            {
                // Same guard as the other setters; the validator allows up to 100 characters here,
                // not 15.
                if (_sensorLocation == value)
                    return;

                _sensorLocation = value;
                RaisePropertyChanged(nameof(SensorLocation));
            }
        }



    }
}
