namespace NorreRo.CLV.ViewModels
{
    using NorreRo.CLV.Models;
    using NorreRo.Core.Common;
    using NorreRo.Core.ViewModels;

    /// <summary> The reading validator bound to the legal-inspection certificate. </summary>
    public abstract class CLVReadingValidator<TR, TV> : MiraCalBaseReadingValidator<TR, TV, ICLVCertificate>
        where TR : BaseReadingViewModel<TV, ICLVCertificate>
        where TV : BaseTestViewModel<ICLVCertificate>
    {
    }

    /// <summary> The test validator bound to the legal-inspection certificate. </summary>
    public abstract class CLVTestValidator<TV> : MiraCalBaseTestValidator<TV, ICLVCertificate>
        where TV : BaseTestViewModel<ICLVCertificate>
    {
    }
}
