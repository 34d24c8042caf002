using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;

namespace NorreRo.CwPv.ViewModels
{
    public abstract class CwPvTestValidator<TV> : MiraCalBaseTestValidator<TV, ICwPvCertificate> where TV : BaseTestViewModel<ICwPvCertificate>
    {
        /// <summary>
        /// Constructor for the base test validator
        /// </summary>

        protected CwPvTestValidator()
        {
        }
    }
}
