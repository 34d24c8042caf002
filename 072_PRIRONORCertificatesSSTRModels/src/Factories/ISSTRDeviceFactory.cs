/*
 * Declares how an SSTR device model is built from a Device record.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.SSTR.Models;

namespace PRIRONOR.Certificates.SSTR.Models.Factories
{
    public interface ISSTRDeviceFactory
    {
        SSTRDevice CreateDevice(Device device);
    }
}
