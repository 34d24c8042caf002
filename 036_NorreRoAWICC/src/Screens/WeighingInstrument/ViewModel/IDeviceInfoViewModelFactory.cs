/*
 * Declares a factory for weighing-instrument view models: system info from a device, lanes and
 * lane info with units of measure, and numbered conveyors and capacity ranges.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;

namespace NorreRo.AWICC.Screens.WeighingInstrument.ViewModel
{
    public interface IDeviceInfoViewModelFactory
    {
        SystemInfoViewModel CreateSystemInfo(AwDeviceInfo device);

        LaneInfoViewModel CreateLaneInfo(LaneInfo lane, int laneNo, DeviceUomInfo unitsOfMeasure);

        LaneViewModel CreateLane(IEnumerable<LaneInfo> lanes, DeviceUomInfo unitsOfMeasure);

        WeighingConveyorViewModel CreateConveyor(ConveyorInfo conveyor, int conveyorNo);

        DeviceCapacityViewModel CreateDeviceCapacity(RangeInfo range, int rangeNo);
    }
}
