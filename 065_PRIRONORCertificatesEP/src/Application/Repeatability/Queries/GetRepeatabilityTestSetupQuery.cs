/*
 * Defines the query for a repeatability test's setup and its response. Each editable setup value
 * in the response is wrapped in Lockable. SmallestNetWeight and Tare may also be null inside that
 * wrapper. State and Source are returned unwrapped.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries
{
    public class GetRepeatabilityTestSetupQuery : IRequest<RepeatabilityTestSetupResponse>
    {
        public TestId Id { get; init; }
    }

    public class RepeatabilityTestSetupResponse
    {
        public TestId Id { get; init; }
        public Lockable<string> TestTitle { get; init; }
        public Lockable<TestLoadDto> TestLoad { get; init; }
        public Lockable<RangedNumeric?> SmallestNetWeight { get; init; }
        public Lockable<RangedNumeric?> Tare { get; init; }
        public Lockable<TareVesselDto> TareVessel { get; init; }
        public TestState State { get; init; }
        public TestSource Source { get; init; }
    }
}
