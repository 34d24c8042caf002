/*
 * A MediatR request that hands a dynamic repeatability test candidate to whichever handler
 * completes the test.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CompleteTest;

/// <summary>
/// The handler returns Unit on success, or an IValidationState describing why completion failed.
/// </summary>
public record CompleteDynamicRepeatabilityTestCommand(DynamicRepeatabilityTestCandidate Candidate) : IRequest<Result<Unit, IValidationState>>;
