using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.PCC.Models;

namespace PRIRONOR.Certificates.PCC.Factories
{
    public interface IPCCCustomerFactory
    {
        PCCCustomer CreateCustomer(Device device);
    }

    public interface IPCCDeviceFactory
    {
        PCCDevice CreateDevice(Device device);
    }
}
