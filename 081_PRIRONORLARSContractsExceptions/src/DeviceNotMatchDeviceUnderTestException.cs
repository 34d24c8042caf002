using PRIRONOR.LARS.Contracts.Exceptions.Base;

namespace PRIRONOR.LARS.Contracts.Exceptions
{
    /// <summary>
    /// Raised when the connected device is not the device under test, or a reply names another device.
    /// </summary>
    public class DeviceNotMatchDeviceUnderTestException : DirectConnectionException
    {
        public override int ErrorCode => 1200;
    }
}
