/*
 * Builds a PSCR device from a Device record returned by the ArmService layer.
 */
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.PSCR.Models.Factories
{
    public interface IPSCRDeviceFactory
    {
        PSCRDevice CreateDevice(Device device);
    }
}
