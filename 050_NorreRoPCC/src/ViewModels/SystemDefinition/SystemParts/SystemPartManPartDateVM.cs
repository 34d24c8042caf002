using System;
using FluentValidation;
using NorreRo.Core.Common;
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
    ///   Instrument information with P/N minimum fields input list
    /// </summary>
    public class SystemPartManPartDateVM : SystemPartInfoBaseVM
    {
        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "SystemPartManPartDateVM" /> class.
        /// </summary>
        protected SystemPartManPartDateVM()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemPartManPartDateVM"/> class.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <param name="proxy">The proxy.</param>
        /// <param name="navigation">The navigation.</param>
        /// <param name="language">The language.</param>
        /// <param name="screenName">Name of the screen.</param>
        /// <param name="dateTimeFormatProvider">The date time format provider.</param>
        /// <param name="mapper">The mapper.</param>
        /// <param name="certificateDataFactory">The certificate data factory.</param>
        /// <param name="parentVm">The parent vm.</param>
        public SystemPartManPartDateVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts this viewmodel to a model for caching purposes.
        /// </summary>
        /// <returns>SystemPartManPartDate</returns>
        public override object ToModel()
        {
            // The factory supplies the destination instance and the mapper fills it, so the stored
            // model type is whatever the factory creates for this part.
            return _mapper.Map<SystemPartManPartDateVM, PRIRONOR.Certificates.PCC.Models.SystemPart.SystemPartManPartDate>(this, _certificateDataFactory.CreateSystemPartManPartDate());
        }

        #endregion

        #region Properties

        private string _Manufacturer;
        /// <summary>
        /// Gets or sets the manufacturer name of the instrument.
        /// </summary>
        public string Manufacturer
        {
            get { return _Manufacturer; }
            set { SetValue(ref _Manufacturer, value, () => this.Manufacturer); }
        }

        private string _Model;
        /// <summary>
        /// Gets or sets the model name of the instrument.
        /// </summary>
        public string Model
        {
            get { return _Model; }
            set { SetValue(ref _Model, value, () => this.Model); }
        }

        private string _PartNumber;
        /// <summary>
        /// Gets or sets the part number of the instrument.
        /// </summary>
        public string PartNumber
        {
            get { return _PartNumber; }
            set { SetValue(ref _PartNumber, value, () => this.PartNumber); }
        }

        private string _SerialNumber;
        /// <summary>
        /// Gets or sets the serial number of the instrument.
        /// </summary>
        public string SerialNumber
        {
            get { return _SerialNumber; }
            set { SetValue(ref _SerialNumber, value, () => this.SerialNumber); }
        }

        private DateTime? _CalibrationDue;
        /// <summary>
        /// Gets or sets the date in which the instrument needs to be calibrated again
        /// </summary>
        public DateTime? CalibrationDue
        {
            get { return _CalibrationDue; }
            // Unlike the string properties, this setter bypasses SetValue and raises the change
            // notification even when the same date is assigned again.
            set {
                _CalibrationDue = value;
                RaisePropertyChanged(() => this.CalibrationDue);
            }
        }

        #endregion
    }

    /// <summary>
    /// SystemPartManPartDateVM Validator
    /// </summary>
    public class SystemPartManPartDateVMValidator : MiraCalBaseValidator<SystemPartManPartDateVM>
    {
        /// <summary>
        /// Part number is required here in addition to manufacturer, model, serial number and due
        /// date, but only while Mandatory is true.
        /// </summary>
        public SystemPartManPartDateVMValidator()
        {
            RuleFor(x => x.Manufacturer).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_Manufacturer");
            RuleFor(x => x.Model).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_Model");
            RuleFor(x => x.PartNumber).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_PartNumber");
            RuleFor(x => x.SerialNumber).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_SerialNumber");
            // NotEmpty on a nullable date fails for null and also for default(DateTime), so an
            // unset date is rejected either way.
            RuleFor(x => x.CalibrationDue).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_CalibrationDue");
        }
    }
}
