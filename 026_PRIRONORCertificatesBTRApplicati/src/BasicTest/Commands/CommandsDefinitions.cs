/*
 * Declares the MediatR request records for editing a basic test; each carries a candidate, or a
 * device id with a value, and expects Unit on success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;

public record SetDeviceTestConditionsCommand (BasicTestConditionsCandidate TestConditions) : IRequest<Result<Unit, IValidationState>>;

public record SetNumberOfPointsCommand (DeviceId DeviceId, int NumberOfPoints) : IRequest<Result<Unit, IValidationState>>;

public record SetRemarksCommand (BasicTestRemarksCandidate Remarks) : IRequest<Result<Unit, IValidationState>>;
