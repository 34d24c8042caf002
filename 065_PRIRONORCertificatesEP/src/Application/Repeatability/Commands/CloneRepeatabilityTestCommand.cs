/*
 * MediatR request, with no response, naming the test to clone.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands;

public record CloneRepeatabilityTestCommand(TestId Id) : IRequest;
