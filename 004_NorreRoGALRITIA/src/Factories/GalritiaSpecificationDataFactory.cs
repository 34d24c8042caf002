/*
 * Produces GALRITIA specification objects in two ways: from the specification stored for a device
 * under a certificate name, or from a Specification's XML data. Readable XML is deserialized. When
 * nothing is stored or the XML can't be read, a container-resolved default is used instead. Both
 * paths set ShouldUse from whether the backing Specification has a nonzero Id, then pass that
 * Specification to StoreLastSpecification.
 */
using System;

using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using PRIRONOR.Certificates.GALRITIA.Factories;
using PRIRONOR.Certificates.GALRITIA.Specification;
using NorreRo.Core;

namespace NorreRo.GALRITIA.Factories
{
    public class GALRITIASpecificationDataFactory : IPHIRSpecificationDataFactory
    {
        private readonly ILogger _logger;
        private readonly IArmService _service;

        public GALRITIASpecificationDataFactory(IArmService service, ILogger logger)
        {
            _service = service;
            _logger = logger;

        }

        public GALRITIASpecDataCustomer CreateCustomerData()
        {
            return MiracalServiceLocator.Bootstrap.Resolve<GALRITIASpecDataCustomer>();
        }

        public GALRITIASpecification CreateSpecificationData(IPHIRDevice device, string name)
        {
            GALRITIASpecification galritiaSpecification = null;

            Specification specification = _service.GetSpecification(device.StoredDevice.Id, name, null);

            // For a stored specification, the other overload has already set ShouldUse and stored
            // it. The lines below repeat both once DeviceId and Certificate are filled in.
            if (specification != null)
                galritiaSpecification = CreateSpecificationData(specification);
            else
                galritiaSpecification = MiracalServiceLocator.Bootstrap.Resolve<GALRITIASpecification>();

            // When nothing was stored, a new Specification is created so that DeviceId and
            // Certificate can still be set and it can still be kept as the last specification.
            specification = specification ?? new Specification();

            MiracalServiceLocator.Bootstrap.Resolve<GALRITIASpecification>(galritiaSpecification);

            specification.DeviceId = device.StoredDevice.Id;
            specification.Certificate = name;

            if (galritiaSpecification == null)
                return null;

            // With a stored specification its own Id decides. Otherwise the Id of the
            // Specification created above is used.
            galritiaSpecification.ShouldUse = specification.Id != 0;

            galritiaSpecification.StoreLastSpecification(specification);

            return galritiaSpecification;
        }

        public GALRITIASpecification CreateSpecificationData(Specification specification)
        {
            GALRITIASpecification galritiaSpecification = null;

            try
            {
                // Data holds the XML form. Any exception while deserializing is logged, and the
                // result falls back to a container-resolved GALRITIASpecification.
                galritiaSpecification = specification.Data.XmlDeserialize<GALRITIASpecification>();
            }
            catch (Exception e)
            {
                _logger.Error("Loading GALRITIA specification data failed", e);
                // Replacing the unreadable Specification means ShouldUse and the stored last
                // specification both come from the new object.
                specification = new Specification();
                galritiaSpecification = MiracalServiceLocator.Bootstrap.Resolve<GALRITIASpecification>();
            }

            MiracalServiceLocator.Bootstrap.Resolve<GALRITIASpecification>(galritiaSpecification);
            if (galritiaSpecification == null)
                return null;

            galritiaSpecification.ShouldUse = specification.Id != 0;

            galritiaSpecification.StoreLastSpecification(specification);

            return galritiaSpecification;
        }
    }
}
