/*
 * Defines a MediatR request asking whether CMV based calculations apply, optionally for given
 * weight sets, and the response record that carries the answer.
 */
using System.Collections.Generic;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;

public record GetCmvConfigurationQuery : IRequest<Result<CmvConfigurationResponse, IValidationState>>
{
    /// <summary>
    /// Nullable, so the query can be sent without any weight sets.
    /// </summary>
    public IReadOnlyCollection<WeightSetDto>? WeightSets { get; init; }
}

public record CmvConfigurationResponse
{
    /// <summary>
    /// If on - use CMV based calculations
    /// </summary>
    public Lockable<bool> UseCmv { get; init; }
}
