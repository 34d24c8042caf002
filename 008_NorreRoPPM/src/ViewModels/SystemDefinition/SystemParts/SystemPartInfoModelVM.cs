/*
 * Holds a part's model and serial number for editing and writes them into the certificate's system
 * definition when ParentSaved runs. The setters keep the fields and raise change notifications.
 * ParentSaved chooses Information or InstrumentType by the parent view model's runtime type and
 * adds a SystemPartInfoModel that the mapper fills from this object.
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
    public class SystemPartInfoModelVM : SystemPartInfoBaseVM
    {
        public SystemPartInfoModelVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, 
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm) 
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, 
                  certificateDataFactory, parentVm) { }

        /// <summary>
        /// Ignores sender and args. Each call asks the factory for a target object and maps the
        /// current values onto it, so repeated calls each reach Add with their own mapped entry.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            switch (ParentVM)
            {
                case SystemDefinitionInformationVM vm:
                    CurrentCertificate.SystemDefinition.Information.Add(_mapper.Map<SystemPartInfoModelVM, SystemPartInfoModel>(
                        this, _certificateDataFactory.CreateSystemPartInfoModel()));
                    break;
                case SystemDefinitionInstrumentTypeVM vm2:
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(_mapper.Map<SystemPartInfoModelVM, SystemPartInfoModel>(
                        this, _certificateDataFactory.CreateSystemPartInfoModel()));
                    break;
                // A null ParentVM or any other parent type matches no case pattern, and nothing is
                // added.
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
                // Returning early on equal strings keeps RaisePropertyChanged from firing when a
                // binding writes back an unchanged value.
                if (_model == value)
                    return;

                _model = value;
                RaisePropertyChanged(nameof(Model));
            }
        }

        private string _serialNumber;

        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                // Same guard; null over null counts as unchanged.
                if (_serialNumber == value)
                    return;

                _serialNumber = value;
                RaisePropertyChanged(nameof(SerialNumber));
            }
        }



    }
}
