/*
 * Optional building, floor and room of a device location; omitted parts stay null.
 */
namespace NorreRo.Common.Domain.Titrators.Devices.Candidates
{
    public record DeviceLocationCandidate(string Building = null, string Floor = null, string Room = null);
}
