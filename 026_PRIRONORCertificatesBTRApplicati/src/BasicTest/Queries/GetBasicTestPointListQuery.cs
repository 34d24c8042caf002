/*
 * MediatR request listing a device's basic test points; each point, paired with its test load,
 * arrives wrapped in Lockable, and failures come back as an IValidationState.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public record GetBasicTestPointListQuery(DeviceId DeviceId) :
    IRequest<Result<IReadOnlyCollection<Lockable<BasicTestPointDto>>, IValidationState>>;

public record BasicTestPointDto(TestPointId PointId, TestLoadDto TestLoad);
