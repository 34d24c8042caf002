/*
 * Holds a system part's serial number, revision number and tag, and maps them into a new part
 * model via the factory and mapper. The validator checks them only when the part is Mandatory, and
 * the tag's required-field message depends on the certificate's device model.
 */
using FluentValidation;
using NorreRo.Core.Processes;
using NorreRo.Core.Attributes;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Core;
using PRIRONOR.Certificates.PCC.Models.SystemPart;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartRevTagVM : SystemPartInfoBaseVM
    {
        #region Properties

        private string _SerialNumber;

        /// <summary>
        /// The SerialNumber for the screen
        /// </summary>
        [MiraCalImportExport(Order = 1)]
        public string SerialNumber { get => _SerialNumber; set => Set(ref _SerialNumber, value, "SerialNumber"); }

        private string _RevisionNumber;

        /// <summary>
        /// The RevisionNumber for the screen
        /// </summary>
        [MiraCalImportExport(Order = 2)]
        public string RevisionNumber { get => _RevisionNumber; set => Set(ref _RevisionNumber, value, "RevisionNumber"); }

        private string _Tag;

        /// <summary>
        /// The Tag for the screen
        /// </summary>
        [MiraCalImportExport(Order = 3)]
        public string Tag { get => _Tag; set => Set(ref _Tag, value, "Tag"); }

        #endregion Properties

        #region Contructors

        /// <summary>
        /// Leaves the base dependencies unset; the public constructor only forwards its arguments
        /// to the base.
        /// </summary>
        protected SystemPartRevTagVM() { }

        public SystemPartRevTagVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
                                  IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
                                  BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        { }

        /// <summary>
        /// Updates the model from the current view model
        /// </summary>
        public override object ToModel()
        {
            // Each call creates a fresh model from the factory and returns the mapped result as
            // object.
            return _mapper.Map<SystemPartRevTagVM, SystemPartRevTag>(this, _certificateDataFactory.CreateSystemPartRevTag());
        }

        #endregion Contructors
    }

    public class SystemPartRevTagVMValidator : MiraCalBaseValidator<SystemPartRevTagVM>
    {
        public SystemPartRevTagVMValidator() : base()
        {
            // Applies only when Mandatory is true; NotEmpty rejects null, empty or whitespace
            // text.
            RuleFor(x => x.SerialNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_SerialNumber");
            RuleFor(x => x.RevisionNumber).NotEmpty().When(vm => vm.Mandatory).WithMessage("RuleReq_RevisionNumber");
            // The "{0}" message is replaced by a key chosen from the upper-cased device model. A
            // model containing "TOC" gives RuleReq_Tag, otherwise one containing "UNICOND" gives
            // RuleReq_Tag3, otherwise RuleReq_Tag2. For example, "Unicond X" becomes "UNICOND X"
            // and gets RuleReq_Tag3, and because TOC is tested first, a model containing both
            // strings gets RuleReq_Tag.
            RuleFor(x => x.Tag).NotEmpty().When(vm => vm.Mandatory).WithMessage("{0}",
                vm => (vm.CurrentCertificate.Device.Model.ToUpperInvariant().Contains("TOC")) ? "RuleReq_Tag" : (vm.CurrentCertificate.Device.Model.ToUpperInvariant().Contains("UNICOND") ? "RuleReq_Tag3" : "RuleReq_Tag2"));
        }
    }
}
