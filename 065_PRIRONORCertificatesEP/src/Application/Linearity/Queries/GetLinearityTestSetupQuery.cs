/*
 * Defines a request for a linearity test's setup and a response with the minimum and maximum
 * number of points and the current number, which is wrapped as Lockable.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries
{
    public class GetLinearityTestSetupQuery:IRequest<LinearityTestSetupResponse>
    {
        public TestId Id { get; init; }
    }

    public class LinearityTestSetupResponse
    {
        public uint MinNumberOfPoints { get; init; }
        public uint MaxNumberOfPoints { get; init; }
        public Lockable<uint> NumberOfPoints { get; init; }
    }
}
