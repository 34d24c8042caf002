/*
 * Request to initiate the static repeatability test identified by its test id.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Commands;

public class InitiateStaticRepeatabilityTestCommand : IRequest
    {
    public StaticTestId TestId { get; set; }
    }
