/*
 * Test-load query that extends the shared GetTestLoadQuery and adds the device the test point
 * belongs to.
 */
using NorreRo.Common.Application.TestLoad.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public record GetDeviceTestLoadQuery : GetTestLoadQuery
{
    /// <summary>
    /// Only the test point id is set here; DeviceId keeps its default unless an object initializer
    /// supplies it.
    /// </summary>
    public GetDeviceTestLoadQuery(TestPointId TestPointId) : base(TestPointId) => this.TestPointId = TestPointId;

    public TestPointId TestPointId { get; init; }

    public DeviceId DeviceId { get; init; }
}
