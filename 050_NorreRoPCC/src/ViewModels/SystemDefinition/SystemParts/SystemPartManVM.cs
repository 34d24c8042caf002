using FluentValidation;
using NorreRo.Core.Processes;
using NorreRo.Core.Attributes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.PCC.Models.SystemPart;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Core;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    /// <summary>
    /// View model for a system part screen that records only manufacturer, model, part number and
    /// serial number.
    /// </summary>
    public class SystemPartManVM : SystemPartInfoBaseVM
    {
        private string _Manufacturer;
        private string _Model;
        private string _PartNumber;
        private string _SerialNumber;

        /// <summary>
        /// The Manufacturer for the screen
        /// </summary>
        [MiraCalImportExport(Order = 1)]
        public string Manufacturer { get => _Manufacturer; set => Set(ref _Manufacturer, value, "Manufacturer"); }

        /// <summary>
        /// The Model for the screen
        /// </summary>
        [MiraCalImportExport(Order = 2)]
        public string Model { get => _Model; set => Set(ref _Model, value, "Model"); }

        /// <summary>
        /// The PartNumber for the screen
        /// </summary>
        [MiraCalImportExport(Order = 3)]
        public string PartNumber { get => _PartNumber; set => Set(ref _PartNumber, value, "PartNumber"); }

        /// <summary>
        /// The SerialNumber for the screen
        /// </summary>
        [MiraCalImportExport(Order = 4)]
        public string SerialNumber { get => _SerialNumber; set => Set(ref _SerialNumber, value, "SerialNumber"); }

        protected SystemPartManVM() { }

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        /// <param name="certificate">The <see cref="IPCCCertificate">PCC certificate</see> being managed.</param>
        /// <param name="proxy">The <see cref="IProxy">proxy service</see> to use for service calls.</param>
        /// <param name="navigation">The <see cref="ICertificateNavigation">screen context service</see> to use for navigation.</param>
        /// <param name="language">The management language to use for translating strings.</param>
        /// <param name="screenName">The view key for the current screen to use for labels.</param>
        /// <param name="dateTimeFormatProvider">The DateTime format provider to localize the DateTime output to the language format.</param>
        /// <param name="mapper">The TypeMapping object service used to map inputs to properties.</param>
        /// <param name="certificateDataFactory">The Certificate Data object factory to define the specificationdata for the certificate.</param>
        public SystemPartManVM(IPCCCertificate certificate,
                               IProxy proxy,
                               ICertificateNavigation navigation,
                               ILanguageInstance language,
                               string screenName,
                               IDateTimeFormatProvider dateTimeFormatProvider,
                               ITypeMapper mapper,
                               ICertificateDataFactory certificateDataFactory,
                               BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        { }

        /// <summary>
        /// Updates the model from the current view model
        /// </summary>
        public override object ToModel()
        {
            // Maps onto a new model from the factory; properties the mapper configuration does not
            // cover keep the factory's values.
            return _mapper.Map<SystemPartManVM, SystemPartMan>(this, _certificateDataFactory.CreateSystemPartMan());
        }
    }

    /// <summary>
    /// Each field is required only when the part is mandatory; NotEmpty rejects null, empty and
    /// whitespace-only text.
    /// </summary>
    public class SystemPartManVMValidator : MiraCalBaseValidator<SystemPartManVM>
    {
        public SystemPartManVMValidator() : base()
        {
            // The message is a resource key, so a matching localized string must exist for it.
            RuleFor(x => x.Manufacturer).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_Manufacturer");
            RuleFor(x => x.Model).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_Model");
            RuleFor(x => x.PartNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_PartNumber");
            RuleFor(x => x.SerialNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_SerialNumber");
        }
    }
}
