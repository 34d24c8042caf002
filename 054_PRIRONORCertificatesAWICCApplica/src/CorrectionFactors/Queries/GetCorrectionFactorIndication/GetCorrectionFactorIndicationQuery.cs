/*
 * Defines a MediatR query that picks one correction factor indication by lane number, conveyor
 * number and Guid, and returns a DTO or a validation state.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCorrectionFactorIndication;

public record GetCorrectionFactorIndicationQuery(
    int LaneNumber,
    int ConveyorNumber,
    Guid Id) : IRequest<Result<CorrectionFactorIndicationDto, IValidationState>>;
