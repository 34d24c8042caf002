/*
 * A dimensioning head device: on construction it builds its dimensioning configuration from the
 * service device, using an empty configuration when the device has none, and later takes only its
 * approval number from specification data.
 */
using System.Xml.Serialization;
using NorreRo.Dimensioning.Model.Specification;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
    public class DimensioningHead : CertificateDevice
    {
        public static DimensioningHead CreateDimensioningHead(Device device)
        {
            return new DimensioningHead(device);
        }
        
        protected DimensioningHead()
        {
        }

        protected DimensioningHead(Device device)
            : base(device)
        {
            // This virtual call runs from the base-class path, so an override executes before the
            // body of a derived constructor.
            InitializeDeviceDetails(device);
        }

        public string ApprovalNumber { get; set; }

        public DimensioningConfiguration Configuration { get; set; }

        public void ApplySpecification(DeviceSpecificationData specification)
        {
            // A null specification leaves the approval number unchanged.
            if (specification == null)
                return;

            ApprovalNumber = specification.ApprovalNumber;
        }

        protected virtual void InitializeDeviceDetails(Device device)
        {
            Configuration = device.DimensioningConfiguration == null
                                ? DimensioningConfiguration.CreateEmptyConfiguration()
                                : DimensioningConfiguration.CreateConfiguration(device.DimensioningConfiguration); 
        }
    }
}
