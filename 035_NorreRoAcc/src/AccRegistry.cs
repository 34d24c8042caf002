using NorreRo.Acc.Models.Tolerance;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Calculations.Impl;
using PRIRONOR.Certificates.Common.IoC;

namespace NorreRo.Acc
{
    /// <summary>
    /// What the ACC test screens resolve through Proxy.Current: the tolerance of a test point for
    /// the certificate's annex and the general calculations (standard deviation).
    /// </summary>
    public class AccRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IToleranceProvider, ToleranceProvider>();
            container.Register<IGeneralCalculations, GeneralCalculations>();
        }
    }
}
