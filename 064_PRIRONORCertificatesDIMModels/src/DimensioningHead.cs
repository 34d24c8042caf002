/*
 * Wraps a device as a certificate device that carries an approval number and a dimensioning
 * configuration. The configuration is filled from the device record during construction, and the
 * approval number is filled later from device specification data.
 */
using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;

namespace PRIRONOR.Certificates.DIM.Models
{
    [Serializable]
    public class DimensioningHead : CertificateDevice
    {
        public DimensioningHead()
        {
        }

        public DimensioningHead(Common.ArmService.Device device)
            : base(device)
        {
            // This is a virtual call from the constructor, so an override runs before the derived
            // class's constructor body. Afterwards, Configuration is never null.
            this.InitializeDeviceDetails(device);
        }

        public string ApprovalNumber { get; set; }
        public DimensioningConfiguration Configuration { get; set; }

        protected virtual void InitializeDeviceDetails(Common.ArmService.Device device)
        {
            // A null device and a missing configuration both produce the empty configuration.
            this.Configuration = device?.DimensioningConfiguration != null
                                     ? DimensioningConfiguration.CreateConfiguration(device.DimensioningConfiguration)
                                     : DimensioningConfiguration.CreateEmptyConfiguration();
        }

        public static DimensioningHead CreateDimensioningHead(Common.ArmService.Device device)
        {
            return new DimensioningHead(device);
        }

        public void ApplySpecification(DeviceSpecificationData specification)
        {
            // A null specification leaves ApprovalNumber unchanged.
            if (specification == null) return;
            this.ApprovalNumber = specification.ApprovalNumber;
        }
    }
}
