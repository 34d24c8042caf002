/*
 * A MediatR request carrying one article id, whose handler answers with a bool on success or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetCompleted;

public sealed record GetTestLoadCalibrationCompletedQuery(string ArticleId) : IRequest<Result<bool, IValidationState>>;
