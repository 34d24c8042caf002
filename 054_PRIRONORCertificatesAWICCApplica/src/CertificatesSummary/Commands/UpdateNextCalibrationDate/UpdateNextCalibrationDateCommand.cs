/*
 * A MediatR request that carries a performed-actions dates DTO; its handler answers with an empty
 * success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetPerformedActionsDates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.UpdateNextCalibrationDate;

/// <summary>
/// The DTO type comes from the GetPerformedActionsDates query namespace, so this command takes the
/// same dates shape as its input.
/// </summary>
public record UpdateNextCalibrationDateCommand(PerformedActionsDatesDto PerformedActionsDates) : IRequest<Result<Unit, IValidationState>>;
