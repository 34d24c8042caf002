/*
 * Builds the PPM model objects for a device. The customer and device factories resolve a fresh
 * instance from the service locator and let the type mapper fill it from the stored device. The
 * specification factory looks up the stored specification for the device id and certificate name,
 * turns its XML data into PPMSpecificationData and hands that specification to the data. ShouldUse
 * is set only when the specification has a non-zero Id.
 */
using System;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Specification;
using PRIRONOR.TypeMapping;
using NorreRo.Core;

namespace NorreRo.PPM.Factories
{
    public class PPMCustomerFactory : IPPMCustomerFactory
    {
        private readonly ITypeMapper _mapper;

        public PPMCustomerFactory(ITypeMapper mapper)
        {
            _mapper = mapper;
        }

        public PPMCustomer CreateCustomer(Device device)
        {
            // The installer registers PPMCustomer as transient, so each call resolves a new
            // object, which the mapper then fills from the device's customer.
            var ppmCustomer = MiracalServiceLocator.Bootstrap.Resolve<PPMCustomer>();
            return _mapper.Map<Customer, PPMCustomer>(device.Customer, ppmCustomer);
        }
    }

    public class PPMDeviceFactory : IPPMDeviceFactory
    {
        private readonly ITypeMapper _mapper;

        public PPMDeviceFactory(ITypeMapper mapper)
        {
            _mapper = mapper;
        }

        public PPMDevice CreateDevice(Device device)
        {
            var ppmDevice = MiracalServiceLocator.Bootstrap.Resolve<PPMDevice>();
            return _mapper.Map<Device, PPMDevice>(device, ppmDevice);
        }
    }

    public class PPMSpecificationDataFactory : IPPMSpecificationDataFactory
    {
        private readonly IArmService _armService;
        private readonly ILogger _logger;

        public PPMSpecificationDataFactory(IArmService armService, ILogger logger)
        {
            _armService = armService;
            _logger = logger;
        }

        public PPMSpecDataCustomer CreateCustomerData()
        {
            return MiracalServiceLocator.Bootstrap.Resolve<PPMSpecDataCustomer>();
        }

        public PPMSpecificationData CreateSpecificationData(IPPMDevice device, string name)
        {
            PPMSpecificationData data = null;
            var specification = _armService.GetSpecification(device.StoredDevice.Id, name, null);
            // A found specification goes through the XML overload below; with none, a blank data
            // instance is resolved and a new Specification is created so the device id and
            // certificate name can still be set on it.
            data = specification != null ? CreateSpecificationData(specification) : MiracalServiceLocator.Bootstrap.Resolve<PPMSpecificationData>();
            specification = specification ?? new Specification();
            MiracalServiceLocator.Bootstrap.Resolve(data);
            // StoreLastSpecification is called again below, after these are set, so the
            // specification passed to it carries the device id and certificate name.
            specification.DeviceId = device.StoredDevice.Id;
            specification.Certificate = name;

            if (data == null)
                return data;

            data.ShouldUse = specification.Id != 0;
            data.StoreLastSpecification(specification);
            return data;
        }

        public PPMSpecificationData CreateSpecificationData(Specification specification)
        {
            PPMSpecificationData data = null;
            try
            {
                data = specification.Data.XmlDeserialize<PPMSpecificationData>();
            }
            catch (Exception ex)
            {
                // Any deserialization failure is logged, and both the specification and the data
                // are replaced by new ones, so ShouldUse is taken from the new specification's Id
                // rather than from the unreadable record.
                _logger.Error("Loading PPM specification data failed", ex);
                specification = new Specification();
                data = MiracalServiceLocator.Bootstrap.Resolve<PPMSpecificationData>();
            }
            MiracalServiceLocator.Bootstrap.Resolve(data);

            data.ShouldUse = specification.Id != 0;
            data.StoreLastSpecification(specification);
            return data;
        }
    }
}
