/*
 * Declares a parameterless MediatR query answered by performed action dates or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetPerformedActionsDates;

public record GetPerformedActionDatesQuery : IRequest<Result<PerformedActionsDatesDto, IValidationState>>;
