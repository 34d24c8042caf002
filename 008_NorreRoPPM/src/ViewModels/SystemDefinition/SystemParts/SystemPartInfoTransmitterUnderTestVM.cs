/*
 * View model for a transmitter-under-test system part, holding five text properties with change
 * notification. When the parent screen saves, it maps itself onto a new model object from the
 * certificate data factory. It adds that object to the certificate's Information list or
 * InstrumentType list, chosen by the parent view model's type. The validator in the same file
 * requires all five fields and caps each at 15 characters.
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
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoTransmitterUnderTest;

#endregion

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    // SystemPartInfoTransmitterUnderTestVM
    public class SystemPartInfoTransmitterUnderTestVM : SystemPartInfoBaseVM
    {
        /// <summary>
        /// All arguments go to the base; parentVm is the ParentVM that ParentSaved later switches
        /// on to pick the target list.
        /// </summary>
        public SystemPartInfoTransmitterUnderTestVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        { }

        #region Model
        private string _model;

        public string Model
        {
            get { return this._model; }
            set
            {
                // The equality guard skips the assignment and notification when the same value is
                // set again, so bound views are not refreshed for no change.
                if (this._model == value) { return; }
                this._model = value;
                RaisePropertyChanged<string>(() => this.Model);
            }
        }
        #endregion

        #region PartNumber
        private string _partNumber;

        public string PartNumber
        {
            get { return this._partNumber; }
            set
            {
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

        #region Tag
        private string _tag;

        public string Tag
        {
            get { return this._tag; }
            set
            {
                if (this._tag == value) { return; }
                this._tag = value;
                RaisePropertyChanged<string>(() => this.Tag);
            }
        }
        #endregion

        #region SoftwareVersion
        private string _softwareVersion;

        public string SoftwareVersion
        {
            get { return this._softwareVersion; }
            set
            {
                if (this._softwareVersion == value) { return; }
                this._softwareVersion = value;
                RaisePropertyChanged<string>(() => this.SoftwareVersion);
            }
        }
        #endregion

        /// <summary>
        /// Called with the parent's save event arguments; the mapper fills a freshly created model
        /// object from this view model's properties, and that object is what gets added.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            // Only the two parent types below are handled; with any other parent, nothing is added
            // to the certificate.
            switch (ParentVM)
            {
                // A system definition information parent puts the part into the Information list.
                case SystemDefinitionInformationVM _:
                    CurrentCertificate.SystemDefinition.Information.Add(_mapper.Map<SystemPartInfoTransmitterUnderTestVM, SystemPartInfoTransmitterUnderTest>(this, _certificateDataFactory.CreateSystemPartInfoTransmitterUnderTest()));
                    break;

                // An instrument type parent puts the part into the InstrumentType list.
                case SystemDefinitionInstrumentTypeVM _:
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(_mapper.Map<SystemPartInfoTransmitterUnderTestVM, SystemPartInfoTransmitterUnderTest>(this, _certificateDataFactory.CreateSystemPartInfoTransmitterUnderTest()));
                    break;
            }
        }
    }

    // SystemPartInfoTransmitterUnderTestVM
    public class SystemPartInfoTransmitterUnderTestVMValidator : MiraCalBaseValidator<SystemPartInfoTransmitterUnderTestVM>
    {
        /// <summary>
        /// Each of the five text fields must be non-empty (not null, empty or whitespace) and at
        /// most 15 characters; for example, a 20-character tag fails with RuleMaxLen_Tag. Unlike
        /// the 5000TOC validator, there are no date rules here.
        /// </summary>
        public SystemPartInfoTransmitterUnderTestVMValidator()
        {
            RuleFor(x => x.Model).NotEmpty().WithMessage("RuleReq_Model").Length(0, 15).WithMessage("RuleMaxLen_Model");
            RuleFor(x => x.PartNumber).NotEmpty().WithMessage("RuleReq_PartNumber").Length(0, 15).WithMessage("RuleMaxLen_PartNumber");
            RuleFor(x => x.SerialNumber).NotEmpty().WithMessage("RuleReq_SerialNumber").Length(0, 15).WithMessage("RuleMaxLen_SerialNumber");

            RuleFor(x => x.Tag).NotEmpty().WithMessage("RuleReq_Tag").Length(0, 15).WithMessage("RuleMaxLen_Tag");
            RuleFor(x => x.SoftwareVersion).NotEmpty().WithMessage("RuleReq_SoftwareVersion").Length(0, 15).WithMessage("RuleMaxLen_SoftwareVersion");
        }
    }
}
