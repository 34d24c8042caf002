/*
 * Four device configurations with implicit values 0 to 3, in order.
 */
namespace PRIRONOR.Certificates.FLV.Models {

    public enum DeviceConfig {
        AllOEMScalesWithNoSerialNum,
        CompactScale,
        ModularScaleWithDigitalInterface,
        ModularScaleWithAnalogInterface
    }
}
