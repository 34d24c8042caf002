/*
 * Serializable building, floor and room strings for a device's location, held by the specification
 * data.
 */
namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.SpecData
{
    using System;

    [Serializable]
    public class DeviceLocationSpecData
    {
        public string Building { get; set; }

        public string Floor { get; set; }

        public string Room { get; set; }
    }
}
