/*
 * Contract for mapping an ArmService Device onto the PPM device model.
 */
namespace PRIRONOR.Certificates.PPM.Models.Factories
{
    using PRIRONOR.Certificates.Common.ArmService;

    public interface IPPMDeviceFactory
    {
        PPMDevice CreateDevice(Device device);
    }
}
