using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;
using System.Windows.Controls;

namespace NorreRo.CwPv.ViewModels
{
    /// <summary>
    /// Represents validation logic for readings
    /// </summary>
    /// <typeparam name="TR">Reading test viewmodel</typeparam>
    /// <typeparam name="TV">Type of test</typeparam>
    public abstract class CwPvReadingValidator<TR, TV> : MiraCalBaseReadingValidator<TR, TV, ICwPvCertificate>
        where TR : BaseReadingViewModel<TV, ICwPvCertificate>
        where TV : BaseTestViewModel<ICwPvCertificate>
    {
        /// <summary>
        /// Concrete validators for each CwPv reading derive from this and add their rules.
        /// </summary>
        protected CwPvReadingValidator() { }
    }
}
