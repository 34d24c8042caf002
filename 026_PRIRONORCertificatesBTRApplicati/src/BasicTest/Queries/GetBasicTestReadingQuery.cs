/*
 * Shared reading query extended with the device whose basic test reading is requested.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public record GetBasicTestReadingQuery : GetReadingQuery
{
    public DeviceId DeviceId { get; init; }
}
