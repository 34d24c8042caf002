namespace NorreRo.FLV.ViewModels {
    using FluentValidation;

    using NorreRo.Core.Common;

    using PRIRONOR.Certificates.FLV.Models;
    using NorreRo.Core.ViewModels;

    /// <summary>
    /// Base for FLV reading validators, bound to the FLV certificate type.
    /// </summary>
    public abstract class FLVReadingValidator<TR, TV> : MiraCalBaseReadingValidator<TR, TV, IFLVCertificate>
        where TR : BaseReadingViewModel<TV, IFLVCertificate>
        where TV : BaseTestViewModel<IFLVCertificate> {

        protected FLVReadingValidator() { }

    }

}
