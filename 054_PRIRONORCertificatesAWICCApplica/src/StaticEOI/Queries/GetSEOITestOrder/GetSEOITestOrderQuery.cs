/*
 * Defines the query that asks for the test order of one SEOI test, identified by stage, lane and
 * conveyor.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Extensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetSEOITestOrder;

/// <summary>
/// Success carries a TestOrderDto, and failure carries a validation state.
/// </summary>
public record GetSEOITestOrderQuery(
        string Stage,
        int LaneNumber,
        int ConveyorNumber)
    : IRequest<Result<TestOrderDto, IValidationState>>;
