/*
 * Produces PCCSpecificationData for a device and certificate name. It reads the stored
 * specification from the ARM service and deserializes its XML Data. If nothing is stored, or the
 * stored data cannot be read, it starts from blank data. In both cases it sets ShouldUse from
 * whether the specification has a real Id, and attaches that specification to the result.
 */
using NorreRo.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Specification;
using Castle.Core.Logging;
using System;

namespace NorreRo.PCC.Factories.Implementations
{
    public class PCCSpecificationDataFactory : IPCCSpecificationDataFactory
    {
        private readonly IArmService _armService;
        private readonly ILogger _logger;

        public PCCSpecificationDataFactory(IArmService armService, ILogger logger)
        {
            _armService = armService;
            _logger = logger;
        }

        public PCCSpecDataCustomer CreateCustomerData()
        {
            return MiracalServiceLocator.Bootstrap.Resolve<PCCSpecDataCustomer>();
        }

        /// <summary>
        /// With a stored specification whose Id is 42 and readable XML, the result has ShouldUse
        /// true. With nothing stored, a blank specification with Id 0 is attached and ShouldUse is
        /// false.
        /// </summary>
        public PCCSpecificationData CreateSpecificationData(IPCCDevice device, string name)
        {
            var specification = _armService.GetSpecification(device.StoredDevice.Id, name, null);
            var res = specification != null
                ? CreateSpecificationData(specification)
                : MiracalServiceLocator.Bootstrap.Resolve<PCCSpecificationData>();
            // Stored data that could not be read comes back with ShouldUse false; the stored
            // specification is then replaced by a blank one below.
            if (specification != null && specification.Id != default(long) && !res.ShouldUse)
                specification = null;

            // From here on, specification is never null, so the device and certificate assignments
            // below cannot throw.
            specification = specification ?? new PRIRONOR.Certificates.Common.ArmService.Specification();
            MiracalServiceLocator.Bootstrap.Resolve<PCCSpecificationData>(res);

            // These assignments go onto the same object that is stored below, so even a blank
            // specification carries the device Id and the certificate name.
            specification.DeviceId = device.StoredDevice.Id;
            specification.Certificate = name;

            if (res == null)
                return null;

            // The overload has already set these two from the same specification reference.
            // Setting them again keeps them consistent when the specification was replaced with a
            // blank one.
            res.ShouldUse = specification.Id != default(long);
            res.StoreLastSpecification(specification);

            return res;
        }

        /// <summary>
        /// Turns one stored specification into data. ShouldUse ends up true only when
        /// deserialization succeeds and the specification's Id is non-zero.
        /// </summary>
        public PCCSpecificationData CreateSpecificationData(PRIRONOR.Certificates.Common.ArmService.Specification specification)
        {
            PCCSpecificationData res;

            try
            {
                res = specification.Data.XmlDeserialize<PCCSpecificationData>();
            }
            catch (Exception ex)
            {
                _logger.Error("Loading PCC specification data failed", ex);
                specification = new PRIRONOR.Certificates.Common.ArmService.Specification();
                res = MiracalServiceLocator.Bootstrap.Resolve<PCCSpecificationData>();
            }

            MiracalServiceLocator.Bootstrap.Resolve<PCCSpecificationData>(res);

            if (res == null)
                return null;

            res.ShouldUse = specification.Id != default(long);
            res.StoreLastSpecification(specification);

            return res;
        }
    }
}
