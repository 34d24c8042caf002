/*
 * Registers ModelBeamsProcess as the implementation of IModelBeamsProcess in the IoC container,
 * passing false to the container's Register call.
 */
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.XrPv.Processes;
using NorreRo.XrPv.Processes.Implementations;

namespace NorreRo.XrPv
{
    public class XrPvRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IModelBeamsProcess, ModelBeamsProcess>(false);
        }
    }
}
