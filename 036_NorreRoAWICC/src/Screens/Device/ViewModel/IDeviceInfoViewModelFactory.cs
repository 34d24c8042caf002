/*
 * Builds device view models from device-info DTOs: a conveyor from its DTO, the device info and a
 * number, and a capacity from a range and a mass unit.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;

namespace NorreRo.AWICC.Screens.Device.ViewModel
{
    public interface IDeviceInfoViewModelFactory
    {
        ConveyorViewModel CreateConveyor(ConveyorInfoDto conveyor, DeviceInfoDto deviceInfo, int conveyorNo);
        DeviceCapacityViewModel CreateDeviceCapacity(DeviceTranslations translation, RangeInfoDto range, string massUnitOfMeasure, int conveyorNumber);
    }
}
