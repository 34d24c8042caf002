/*
 * Turns a stored specification into PSCRSpecificationData. The device-and-name overload fetches
 * the specification through _armService, hands XML parsing to the Specification overload, and
 * stamps the device id and certificate name on the specification kept inside the result. A
 * specification that fails to parse is logged and replaced by a fresh one. ShouldUse records
 * whether the kept specification has a non-zero Id.
 */
using System;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.Specification;
using NorreRo.Core;

namespace NorreRo.PSCR.Factories.Implementations
{
	public class PSCRSpecificationDataFactory : IPSCRSpecificationDataFactory
	{
		private readonly IArmService _armService;
		private readonly ILogger _logger;

		public PSCRSpecificationDataFactory(IArmService armService, ILogger logger)
		{
			_armService = armService;
			_logger = logger;
		}

		public PSCRSpecDataCustomer CreateCustomerData()
		{
			return MiracalServiceLocator.Bootstrap.Resolve<PSCRSpecDataCustomer>();
		}

		public PSCRSpecificationData CreateSpecificationData(IPSCRDevice device, string name)
		{
			PSCRSpecificationData specData = null;
			var specification = _armService.GetSpecification(device.StoredDevice.Id, name);
			if (specification != null)
			{
				specData = CreateSpecificationData(specification);
				// For a non-zero Id, ShouldUse can only be false here when parsing failed, so the
				// unparsable specification is dropped in favour of a new Specification below.
				if (specification.Id != 0 && !specData.ShouldUse)
				{
					specification = null;
				}
			}
			else
			{
				specData = MiracalServiceLocator.Bootstrap.Resolve<PSCRSpecificationData>();
			}
			specification = specification ?? new Specification();
			MiracalServiceLocator.Bootstrap.Resolve<PSCRSpecificationData>(specData);

			//NOTE: If there is no saved spec for this customer we also use that as flag to show this is a new customer or no customer entered
			specification.DeviceId = device.StoredDevice.Id;
			specification.Certificate = name;

			if (specData == null)
			{
				return null;
			}

			specData.ShouldUse = specification.Id != 0;
			specData.StoreLastSpecification(specification);

			return specData;
		}

		public PSCRSpecificationData CreateSpecificationData(Specification specification)
		{
			PSCRSpecificationData specData = null;

			try
			{
				// Any exception thrown while reading the XML is caught below rather than passed to
				// the caller.
				specData = specification.Data.XmlDeserialize<PSCRSpecificationData>();
			}
			catch (Exception ex)
			{
				_logger.Error("Loading PSCR specification data failed", ex);

				// Swapping in a new Specification makes ShouldUse follow the new object's Id, and
				// StoreLastSpecification keeps this object rather than the one that failed.
				specification = new Specification();
				specData = MiracalServiceLocator.Bootstrap.Resolve<PSCRSpecificationData>(); 
			}

			MiracalServiceLocator.Bootstrap.Resolve<PSCRSpecificationData>(specData); 
			specData.ShouldUse = specification.Id != 0;
			specData.StoreLastSpecification(specification);

			return specData;
		}
	}
}
