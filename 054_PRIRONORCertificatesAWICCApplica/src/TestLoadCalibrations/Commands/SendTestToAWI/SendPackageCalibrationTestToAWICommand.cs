/*
 * MediatR request holding only an article id, answered with Unit on success or an IValidationState
 * on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SendTestToAWI;
public record SendPackageCalibrationTestToAWICommand(string ArticleId) : IRequest<Result<Unit, IValidationState>>;
