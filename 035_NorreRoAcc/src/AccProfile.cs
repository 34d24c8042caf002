using AutoMapper;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

namespace NorreRo.Acc
{
    /// <summary>
    /// The ACC maps: the device under test as the direct connection checks the connected device
    /// against it (serial number, model, manufacturer and the unit the readings come in).
    /// </summary>
    public class AccProfile : Profile
    {
        public AccProfile()
        {
            CreateMap<AccDevice, WeighingDeviceConfiguration>()
                .ConstructUsing(d => new WeighingDeviceConfiguration(d.SerialNumber ?? string.Empty, d.Model ?? string.Empty,
                    d.Manufacturer ?? string.Empty, d.UnitOfMeasure ?? string.Empty))
                .ForAllMembers(o => o.Ignore());
        }
    }
}
