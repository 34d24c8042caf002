/*
 * Builds SSTR device models by resolving a fresh SSTRDevice from the service locator and mapping
 * the whole source device onto it with the injected type mapper.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core;

namespace NorreRo.SSTR.Factories.Implementations
{
    public class SSTRDeviceFactory : ISSTRDeviceFactory
    {
        #region Constructor

        private readonly ITypeMapper _mapper;

        #region Constructor

        public SSTRDeviceFactory(ITypeMapper mapper)
        {
            _mapper = mapper;
        }

        #endregion

        #endregion



        public SSTRDevice CreateDevice(Device device)
        {
            // SSTRDevice is registered as transient, so every call gets a separate target object
            // and no mapped state is shared.
            var sstrDevice = MiracalServiceLocator.Bootstrap.Resolve<SSTRDevice>();
            return _mapper.Map(device, sstrDevice);
        }
    }
}
