/*
 * Query that asks for the test load calibration results of one article and answers with an
 * optional results DTO or a validation failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetTestLoadCalibrationResults;

public record GetTestLoadCalibrationResultsQuery(string ArticleId) : IRequest<Result<Maybe<TestLoadCalibrationResultsDto>, IValidationState>>;
