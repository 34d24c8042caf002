/*
 * Abstract base for entities that hold weight sets: it keeps a use-CMV flag and resolves weight
 * sets and single weights by number. Derived classes supply the stored sets, the selection logic
 * and the string-keyed set lookup, which every other lookup here goes through. TryFindWeight finds
 * the set and then scans its elements, FindWeight wraps that in a validation result, and
 * TryFindWeights checks search parameters before filtering the set's weights. Changing the flag
 * dispatches a domain event, but only when the value really changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Events;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{
  /// <summary>
  /// Base for supporting weight containing entities.
  /// </summary>
  /// <remarks>
  /// Inherit from this class if your domain model supports modifying weights flow.
  /// </remarks>
  public abstract class WeightSetsModelBaseEntity : Entity, IWeightSetsModel, IWeightSetsProvider
  {
    /// <summary>
    /// Parametrized constructor.
    /// </summary>
    /// <param name="domainEventDispatcher">Domain event dispatcher instance.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="domainEventDispatcher"/> is null.</exception>
    protected WeightSetsModelBaseEntity(IDomainEventDispatcher domainEventDispatcher)
    {
      EventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
    }

    #region Properties

    /// <inheritdoc cref="IWeightSetsModel.WeightSets"/>
    public abstract IEnumerable<WeightSetUsageObject> WeightSets { get; }

    /// <inheritdoc cref="IWeightSetsModel.UseCmv"/>
    public bool UseCmv { get; protected set; }

    /// <summary>
    /// Domain event dispatcher.
    /// </summary>
    protected IDomainEventDispatcher EventDispatcher { get; }

    #endregion

    #region Methods

    /// <inheritdoc cref="IWeightSetsModel.SetUseCmvAsync"/>
    public virtual async Task<Result<Unit, IValidationState>> SetUseCmvAsync(bool useCmv, CancellationToken cancellationToken = default)
    {
      // Setting the same value again is a no-op, so no UseCmvChangedEvent is raised for repeated
      // calls.
      if (UseCmv == useCmv)
      {
        return ValidationStateBuilder.Pure();
      }

      UseCmv = useCmv;

      // The property is assigned before dispatching, so anything that reads the entity while
      // handling the event sees the new value; the call fails with no error state either way.
      await EventDispatcher.DispatchAsync(new UseCmvChangedEvent { UseCmv = useCmv }, cancellationToken).ConfigureAwait(false);

      return ValidationStateBuilder.Pure();
    }

    /// <inheritdoc cref="IWeightSetsModel.SetSelectedWeightSets"/>
    public abstract Task<Result<Unit, IValidationState>> SetSelectedWeightSets(IEnumerable<WeightSetEntity> weightSets, CancellationToken cancellationToken = default);

    /// <inheritdoc cref="IWeightSetsModel.TryFindWeightSet(System.String,out PRIRONOR.Certificates.Shared.Domain.WeightSets.WeightSetUsageObject?)"/>
    public abstract bool TryFindWeightSet(string weightSetNumber, out WeightSetUsageObject? weightSetUsage);

    /// <inheritdoc cref="IWeightSetsModel.TryFindWeightSet(PRIRONOR.Certificates.Shared.Types.WeightSetNumber,out PRIRONOR.Certificates.Shared.Domain.WeightSets.WeightSetUsageObject?)"/>
    public virtual bool TryFindWeightSet(WeightSetNumber? weightSetNumber, out WeightSetUsageObject? weightSetUsage) =>
      TryFindWeightSet(weightSetNumber?.Value, out weightSetUsage);

    /// <inheritdoc cref="IWeightSetsProvider.TryFindWeight(PRIRONOR.Certificates.Shared.Types.WeightId,out PRIRONOR.Certificates.Shared.Domain.WeightSets.WeightSetItemObject?)"/>
    public bool TryFindWeight(WeightId weightId, out WeightSetItemObject? weight)
    {
      // A null weightId passes a null set number on to the derived lookup, whose handling of null
      // decides the outcome.
      if (!TryFindWeightSet(weightId?.WeightSetNumber.Value, out WeightSetUsageObject? wsu))
      {
        weight = null;
        return false;
      }

      // Matches by WeightId within the found set only, so a weight from another set is never
      // returned even if its number matches.
      weight = wsu!.WeightSet.Elements.FirstOrDefault(x => x.WeightId == weightId);
      return weight != null;
    }

    /// <inheritdoc cref="IWeightSetsProvider.FindWeight"/>
    public Result<WeightSetItemObject, IValidationState> FindWeight(WeightId weightId)
    {
      if (TryFindWeight(weightId, out WeightSetItemObject? weight))
      {
        return ValidationStateBuilder.Pure(weight!);
      }

      // Missing weights become a validation error tied to the weightId argument, with a message
      // such as "Weight A12/3 not found", rather than an exception.
      return ValidationStateBuilder.AppendError(
        ValidationStateBuilder.Zero<WeightSetItemObject>(),
        ValidationError.Error(nameof(weightId), $"Weight {weightId.WeightSetNumber}/{weightId.WeightNo} not found"));
    }

    /// <inheritdoc cref="IWeightSetsProvider.TryFindWeights"/>
    public Result<IEnumerable<WeightSetItemObject>, IValidationState> TryFindWeights(WeightSearchParams searchParams)
    {
      if (searchParams == null)
      {
        throw new ArgumentNullException(nameof(searchParams));
      }

      // Requires a set number and at least one of nominal or conventional value; if both values
      // are missing, each argument gets its own error, giving two errors with the same message.
      return ValidationStateBuilder.Pure()
        .AppendErrors(searchParams.WeightSetNumber.AutoRequireArgument().NotNullOrEmpty().Errors)
        .AppendErrors(searchParams.NominalValue.AutoRequireArgument()
          .Must(x => x != null || searchParams.ConventionalValue != null, "Nominal or conventional value is required")
          .Errors)
        .AppendErrors(searchParams.ConventionalValue.AutoRequireArgument()
          .Must(x => x != null || searchParams.NominalValue != null, "Nominal or conventional value is required")
          .Errors)
        .Map(_ =>
        {
          // Map runs only when no errors were appended, so the lookup never runs with invalid
          // parameters.
          if (TryFindWeightSet(searchParams.WeightSetNumber, out WeightSetUsageObject? ws))
          {
            // Each search value travels with its own comparison epsilon; the unit is passed
            // through unchanged.
            return ws!.WeightSet.FilterWeights(new FilterWeightsParams
            {
              NominalValue = searchParams.NominalValue,
              NominalEpsilon = searchParams.NominalCompareEpsilon,
              ConventionalValue = searchParams.ConventionalValue,
              ConventionalEpsilon = searchParams.ConventionalCompareEpsilon,
              ToleranceValue = searchParams.ToleranceValue,
              ToleranceEpsilon = searchParams.ToleranceCompareEpsilon,
              UncertaintyValue = searchParams.UncertaintyValue,
              UncertaintyEpsilon = searchParams.UncertaintyCompareEpsilon,
              Unit = searchParams.Unit
            });
          }

          // An unknown set number is not an error: the result succeeds with an empty sequence.
          return Enumerable.Empty<WeightSetItemObject>();
        });
    }

    #endregion
  }
}
