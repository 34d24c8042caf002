/*
 * MediatR requests for a device's basic test indications, covering either every point or one point
 * by number; each replies with a Result whose failure side is an IValidationState.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public record GetBasicTestIndicationsQuery(DeviceId DeviceId)
    : IRequest<Result<IReadOnlyCollection<BasicTestPointReadingDto>, IValidationState>>;

public record GetBasicTestIndicationQuery(DeviceId DeviceId, int PointNo)
    : IRequest<Result<BasicTestPointReadingDto, IValidationState>>;
