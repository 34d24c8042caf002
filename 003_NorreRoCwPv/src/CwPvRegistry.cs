using PRIRONOR.Certificates.Common.IoC;
using NorreRo.CwPv.Calculations;
using NorreRo.CwPv.Calculations.Impl;

namespace NorreRo.CwPv
{
    /// <summary>
    /// Provides IOC registration details for the Custom Weight Pass-Verification specific classes
    /// </summary>
    public class CwPvRegistry : IRegistry
    {
        /// <summary>
        /// Registers all the necessary IOC bindings for performing CwPv calibrations
        /// </summary>
        /// <param name="container">Container that registrations will be stored in</param>
        public void Register(IContainer container)
        {
            // The false argument is passed the same way for all three calculation services; they
            // are resolved later through Proxy.Current.
            container.Register<ILinearityCalculations, LinearityCalculations>(false);
            container.Register<ICornerLoadCalculations, CornerLoadCalculations>(false);
            container.Register<IDynamicWeightCalculations, DynamicWeightCalculations>(false);
        }
    }
}
