/*
 * Turns specifications fetched through the ARM service into SSTRSpecificationData. The
 * device-and-name overload looks up the stored specification and parses it through the
 * Specification overload. It sets the record aside when the parsed data reports it unusable, then
 * ties the specification to the device and certificate name and stores it on the data. If parsing
 * throws, the error is logged and fresh objects are used, so bad XML yields default data instead
 * of an exception.
 */
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.Certificates.SSTR.Models.Specification;
using NorreRo.Core;

namespace NorreRo.SSTR.Factories.Implementations
{
    public class SSTRSpecificationDataFactory : ISSTRSpecificationDataFactory
    {
        private readonly IArmService _armService;
        private readonly ILogger _logger;

        #region Constructor

        public SSTRSpecificationDataFactory(IArmService armService, ILogger logger)
        {
            _armService = armService;
            _logger = logger;
        }

        #endregion

        public SSTRSpecDataCustomer CreateCustomerData()
        {
            var customer = MiracalServiceLocator.Bootstrap.Resolve<SSTRSpecDataCustomer>();
            return customer;
        }


        public SSTRSpecificationData CreateSpecificationData(ISSTRDevice device, string name)
        {
            SSTRSpecificationData specificationData = null;

            var specification = _armService.GetSpecification(device.StoredDevice.Id, name);

            if (specification != null)
            {
                specificationData = CreateSpecificationData(specification);
                // A stored record whose parsed data reports ShouldUse false is set aside, and a
                // new Specification takes its place below.
                if (specification.Id != 0 && !specificationData.ShouldUse)
                {
                    specification = null;
                }
            }
            else
            {
                // With no stored specification, default data resolved from the locator is used
                // instead.
                specificationData = MiracalServiceLocator.Bootstrap.Resolve<SSTRSpecificationData>();
            }            
            
            specification = specification ?? new Specification();
            MiracalServiceLocator.Bootstrap.Resolve<SSTRSpecificationData>(specificationData);
            specification = specification ?? new Specification();
            // The device id and certificate name are written onto the specification so that the
            // copy stored on the data shows what it belongs to.
            specification.DeviceId = device.StoredDevice.Id;
            specification.Certificate = name;

            MiracalServiceLocator.Bootstrap.Resolve<SSTRSpecificationData>(specificationData);
            if (specificationData == null)
            {
                return null;
            }

            // ShouldUse is recomputed from the specification that survived, so a record loaded
            // from storage with a nonzero Id is marked usable.
            specificationData.ShouldUse = specification.Id != 0;
            specificationData.StoreLastSpecification(specification);


            return specificationData;
        }

        public SSTRSpecificationData CreateSpecificationData(Specification specification)
        {
            SSTRSpecificationData specificationData = null;
            try
            {
                // Data holds the XML form of SSTRSpecificationData.
                specificationData = specification.Data.XmlDeserialize<SSTRSpecificationData>();
            }
            catch (System.Exception ex)
            {
                // Any parse exception is logged and swallowed. Fresh objects replace both the
                // specification and its data, so callers still get a result.
                _logger.Error("Loading SSTR specification data failed", ex);
                specification = new Specification();
                specificationData = MiracalServiceLocator.Bootstrap.Resolve<SSTRSpecificationData>();
            }

            MiracalServiceLocator.Bootstrap.Resolve<SSTRSpecificationData>(specificationData);
            specificationData.ShouldUse = specification.Id != 0;
            specificationData.StoreLastSpecification(specification);

            return specificationData;
        }
    }
}
