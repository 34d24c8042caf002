/*
 * View model for a generic system part with just a part number and serial number, both raising
 * change notifications. When the parent screen saves, it maps itself through the type mapper onto
 * a new SystemPartInfo from the certificate data factory. It then adds that object to the
 * certificate's Information list or InstrumentType list, depending on the parent view model's
 * type. The validator in the same file requires both fields and allows each at most 15 characters.
 */
using FluentValidation;
#region Using directives


using NorreRo.Core;
using NorreRo.Core.Common;

using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Factories;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;

using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.PPM;

using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;

#endregion

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    // SystemPartInfoVM
    public class SystemPartInfoVM : SystemPartInfoBaseVM
    {
        /// <summary>
        /// The parentVm given here becomes the ParentVM whose type later decides where this part is
        /// stored.
        /// </summary>
        public SystemPartInfoVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        { }

        #region PartNumber
        private string _partNumber;

        public string PartNumber
        {
            get { return this._partNumber; }
            set
            {
                // Assigning an equal value returns early, so no PropertyChanged is raised for it.
                if (this._partNumber == value) { return; }
                this._partNumber = value;
                RaisePropertyChanged<string>(() => this.PartNumber);
            }
        }
        #endregion

        #region SerialNumber
        private string _serialNumber;

        public string SerialNumber
        {
            get { return this._serialNumber; }
            set
            {
                if (this._serialNumber == value) { return; }
                this._serialNumber = value;
                RaisePropertyChanged<string>(() => this.SerialNumber);
            }
        }
        #endregion

        /// <summary>
        /// Runs when the parent saves; a new SystemPartInfo from the factory is the target of the
        /// mapping, and that object is what gets added.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            // With neither parent type below, the switch falls through and the certificate is left
            // unchanged.
            switch (ParentVM)
            { 
                // An information parent adds the part to the Information list.
                case SystemDefinitionInformationVM _: 
                    CurrentCertificate.SystemDefinition.Information.Add(_mapper.Map<SystemPartInfoVM, SystemPartInfo>(this, _certificateDataFactory.CreateSystemPartInfo()));
                    break;
                // An instrument type parent adds the part to the InstrumentType list.
                case SystemDefinitionInstrumentTypeVM _:
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(_mapper.Map<SystemPartInfoVM, SystemPartInfo>(this, _certificateDataFactory.CreateSystemPartInfo()));
                    break;
            }
        }
    }

    // SystemPartInfoVM
    public class SystemPartInfoVMValidator : MiraCalBaseValidator<SystemPartInfoVM>
    {
        /// <summary>
        /// Both fields must be non-empty and at most 15 characters; an empty serial number reports
        /// RuleReq_SerialNumber.
        /// </summary>
        public SystemPartInfoVMValidator()
        {
            RuleFor(x => x.PartNumber).NotEmpty().WithMessage("RuleReq_PartNumber").Length(0, 15).WithMessage("RuleMaxLen_PartNumber");
            RuleFor(x => x.SerialNumber).NotEmpty().WithMessage("RuleReq_SerialNumber").Length(0, 15).WithMessage("RuleMaxLen_SerialNumber");
        }
    }
}
