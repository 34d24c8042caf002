/*
 * Declares a parameterless device-type-changed delegate, a delegate taking an answer id string,
 * and example device types.
 */
using PRIRONOR.Certificates.DCSR;

namespace NorreRo.Core.ViewModels.Dcsr
{
    public delegate void DcsrDeviceTypeChangedDelegate();

    public enum DeviceTypeExampleEnum
    {
        BenchScale,
        FloorScale,
        CombiBenchScale,
        CombiFloorScale,
        TruckScale,
        TankWMScale
    }

    public delegate void SelectedAnswerIdDelegate(string answerId);
}
