/*
 * Builds a PSCRDevice by resolving a new instance from MiracalServiceLocator.Bootstrap and mapping
 * the incoming Device onto it with the injected ITypeMapper; the mapper's result is returned.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core;

namespace NorreRo.PSCR.Factories.Implementations
{
	public class PSCRDeviceFactory : IPSCRDeviceFactory
	{
		private readonly ITypeMapper _mapper;

		public PSCRDeviceFactory(ITypeMapper mapper)
		{
			_mapper = mapper;
		}

		public PSCRDevice CreateDevice(Device device)
		{
			var pcscDevice = MiracalServiceLocator.Bootstrap.Resolve<PSCRDevice>();
			
			return _mapper.Map(device, pcscDevice);
		}
	}
}
