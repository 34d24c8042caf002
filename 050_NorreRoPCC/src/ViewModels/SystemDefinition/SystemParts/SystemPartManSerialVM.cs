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
    ///   Instrument information with serial minimum fields input list
    /// </summary>
    public class SystemPartManSerialVM : SystemPartInfoBaseVM
    {
        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "SystemPartManSerialVM" /> class.
        /// </summary>
        protected SystemPartManSerialVM()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemPartManSerialVM"/> class.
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
        public SystemPartManSerialVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts this viewmodel to a model for caching purposes.
        /// </summary>
        /// <returns>SystemPartManSerial</returns>
        public override object ToModel()
        {
            // Mapping into a factory-created SystemPartManSerial means any property without a
            // counterpart in this view model keeps the value the factory gave it.
            return _mapper.Map<SystemPartManSerialVM, PRIRONOR.Certificates.PCC.Models.SystemPart.SystemPartManSerial>(this, _certificateDataFactory.CreateSystemPartManSerial());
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

        private string _SerialNumber;
        /// <summary>
        /// Gets or sets the serial number of the instrument.
        /// </summary>
        public string SerialNumber
        {
            get { return _SerialNumber; }
            set { SetValue(ref _SerialNumber, value, () => this.SerialNumber); }
        }

        #endregion

    }

    /// <summary>
    /// SystemPartManSerial Validator
    /// </summary>
    public class SystemPartManSerialVMValidator : MiraCalBaseValidator<SystemPartManSerialVM>
    {
        /// <summary>
        /// This screen has no date or part number, so only the three identity fields are checked,
        /// and only when the part is Mandatory.
        /// </summary>
        public SystemPartManSerialVMValidator()
        {
            // NotEmpty rejects null, the empty string and whitespace-only strings, so a single
            // space does not satisfy the requirement.
            RuleFor(x => x.Manufacturer).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_Manufacturer");
            RuleFor(x => x.Model).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_Model");
            RuleFor(x => x.SerialNumber).NotEmpty().When(x => x.Mandatory).WithMessage("RuleReq_SerialNumber");
        }
    }
}
