/*
 * MediatR request carrying an article id, audit reason and conveyor number, answered with Unit on
 * success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.RestartTest;
public record RestartTestLoadCalibrationTestCommand(string ArticleId, string AuditReason, int ConveyorNumber) : IRequest<Result<Unit, IValidationState>>;
