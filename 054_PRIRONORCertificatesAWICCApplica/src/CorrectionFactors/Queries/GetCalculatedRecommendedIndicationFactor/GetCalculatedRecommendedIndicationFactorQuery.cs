/*
 * Defines a MediatR query that carries an optional weight and is answered by a Numeric value or by
 * a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCalculatedRecommendedIndicationFactor;

public record GetCalculatedRecommendedIndicationFactorQuery(decimal? Weight) : IRequest<Result<Numeric, IValidationState>>;
