/*
 * MediatR query for the test load at one test point; the response pairs that point's id with its
 * load DTO.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Application.TestLoad.Queries;

public record GetTestLoadQuery(TestPointId PointId)
    : IRequest<Result<TestLoadResponse, IValidationState>>;

/// <summary>
/// Both properties are init-only, so a response cannot change once built.
/// </summary>
public record TestLoadResponse
{
    public TestPointId PointId { get; init; }
    public TestLoadDto TestLoad { get; init; }
}
