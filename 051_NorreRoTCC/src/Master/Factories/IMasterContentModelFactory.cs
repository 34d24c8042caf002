/*
 * A typed factory registered with AsFactory, so Windsor implements each Create method by resolving
 * a new transient content model.
 */
using NorreRo.TCC.Master.ViewModels;
using NorreRo.TCC.Master.ViewModels.DeviceTests;

namespace NorreRo.TCC.Master.Factories
{
    public interface IMasterContentModelFactory
    {
        TccHeaderContentModel CreateHeader();
        DeviceHeaderContentModel CreateDeviceHeader();
        TccFooterContentModel CreateFooter();
    }
}
