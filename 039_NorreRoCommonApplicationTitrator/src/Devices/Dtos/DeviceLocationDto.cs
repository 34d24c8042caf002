/*
 * Holds a device's building, floor and room; omitted parts default to null.
 */
namespace NorreRo.Common.Application.Titrators.Devices.Dtos
{
    public record DeviceLocationDto(string Building = null!, string Floor = null!, string Room = null!);
}
