/*
 * Answers whether any repeatability, eccentricity or reproducibility dynamic test has an
 * Id.Stage.Name equal to the query's Stage. The three repositories are queried in that order,
 * chained with BindIf so each later query runs only after the earlier one succeeded with false. A
 * true result ends the chain and is returned, and a failure is passed through without running the
 * later queries. If none of the three matches, the result is the reproducibility repository's
 * false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetAnyDynamicTestExists;
/// <summary>
/// GetAnyDynamicTestExistsQueryHandler
/// </summary>    
public record GetAnyDynamicTestExistsQueryHandler :
  IRequestHandler<GetAnyDynamicTestExistsQuery, Result<bool, IValidationState>>
{
  /// <summary>
  /// Queried first; a match here means neither of the other repositories is asked.
  /// </summary>
  private readonly IDynamicRepeatabilityTestRepository
    _dynamicRepeatabilityTestRepository;
  private readonly IDynamicEccentricityTestRepository
    _dynamicEccentricityTestRepository;
  /// <summary>
  /// Queried last; its result is the answer whenever the first two find nothing.
  /// </summary>
  private readonly IDynamicReproducibilityTestRepository
    _dynamicReproducibilityTestRepository;

  /// <summary>
  /// Every dependency is required, so a null argument throws ArgumentNullException here rather than
  /// failing later inside Handle.
  /// </summary>
  public GetAnyDynamicTestExistsQueryHandler(
    IDynamicRepeatabilityTestRepository
    dynamicRepeatabilityTestRepository,
    IDynamicEccentricityTestRepository
    dynamicEccentricityTestRepository,
    IDynamicReproducibilityTestRepository
    dynamicReproducibilityTestRepository)
  {
    _dynamicRepeatabilityTestRepository = dynamicRepeatabilityTestRepository ??
      throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
    _dynamicEccentricityTestRepository = dynamicEccentricityTestRepository ??
      throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
    _dynamicReproducibilityTestRepository = dynamicReproducibilityTestRepository ??
      throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
  }

  /// <summary>
  /// Handle
  /// </summary>
  public Task<Result<bool, IValidationState>> Handle(
    GetAnyDynamicTestExistsQuery request,
    CancellationToken cancellationToken) =>
    _dynamicRepeatabilityTestRepository
    .AnyExistsAsync(cancellationToken,
      c => c.Id.Stage.Name == request.Stage)
    .BindIf(exists => !exists, async _ =>
      await _dynamicEccentricityTestRepository.
        AnyExistsAsync(cancellationToken,
          c => c.Id.Stage.Name == request.Stage)
      .BindIf(exists => !exists, async _ =>
      await _dynamicReproducibilityTestRepository.
        AnyExistsAsync(cancellationToken,
          c => c.Id.Stage.Name == request.Stage)));
}
