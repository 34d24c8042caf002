namespace NorreRo.FLV.ViewModels {

    using NorreRo.Core.Common;

    using PRIRONOR.Certificates.FLV.Models;
    using NorreRo.Core.ViewModels;

    /// <summary>
    /// Base for FLV test validators, bound to the FLV certificate type.
    /// </summary>
    public abstract class FLVTestValidator<TV> : MiraCalBaseTestValidator<TV, IFLVCertificate> where TV : BaseTestViewModel<IFLVCertificate> {

        protected FLVTestValidator() { }

    }

}
