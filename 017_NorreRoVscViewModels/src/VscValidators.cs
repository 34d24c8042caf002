namespace NorreRo.Vsc.ViewModels
{
    using PRIRONOR.Certificates.VSC.Models;
    using NorreRo.Core.Common;
    using NorreRo.Core.ViewModels;
    
    /// <summary>
    /// Class that implements IValidator using FluentValidation
    /// </summary>
    public abstract class VscReadingValidator<TR, TV> : MiraCalBaseReadingValidator<TR, TV, IVsCertificate>
        where TR : BaseReadingViewModel<TV, IVsCertificate>
        where TV : BaseTestViewModel<IVsCertificate>
    {
        /// <summary>
        /// Vehicle-scale reading validators bind the base reading validator to the vehicle-scale
        /// certificate.
        /// </summary>
        protected VscReadingValidator()
        {
        }
    }

    /// <summary>
    /// Class that implements IValidator using FluentValidation
    /// </summary>
    public abstract class VscTestValidator<TV> : MiraCalBaseTestValidator<TV, IVsCertificate>
        where TV : BaseTestViewModel<IVsCertificate>
    {
        /// <summary>
        /// Vehicle-scale test validators bind the base test validator to the vehicle-scale
        /// certificate.
        /// </summary>
        protected VscTestValidator()
        {
        }
    }
}
