using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{
  /// <summary>
  /// Weight set usage.
  /// </summary>
  public class WeightSetUsageObject : ValueObject
  {
    /// <summary>
    /// The constructor is private, so instances come only from Create, which runs Validate first.
    /// </summary>
    private WeightSetUsageObject(WeightSetEntity weightSet, bool used)
    {
      WeightSet = weightSet;
      Used = used;
    }

    /// <summary>
    /// Stored weight set.
    /// </summary>
    public WeightSetEntity WeightSet { get; }

    /// <summary>
    /// True if the weight set is being used for calculations.
    /// </summary>
    public bool Used { get; }

    /// <summary>
    /// Creates new instance of weight set usage and validates it.
    /// </summary>
    /// <param name="weightSet">Weight set entity.</param>
    /// <param name="used">True if the weight set will be used for calculations.</param>
    /// <returns>Weight set usage constructed from the passed parameters.</returns>
    public static Result<WeightSetUsageObject, IValidationState> Create(WeightSetEntity weightSet, bool used) => Validate(weightSet, used)
      .Map(() => new WeightSetUsageObject(weightSet, used));

    /// <summary>
    /// Validates the data for the weight set usage creation.
    /// </summary>
    /// <param name="weightSet">Weight set entity.</param>
    /// <param name="used">true if the weight set will be used for calculations.</param>
    /// <returns>Validation state.</returns>
    public static Result<Unit, IValidationState> Validate(WeightSetEntity weightSet, bool used) =>
      ValidationStateBuilder.Pure()
        .AppendErrors(weightSet.AutoRequireArgument().NotNull().Errors);

    /// <inheritdoc cref="ValueObject.GetEqualityComponents"/>
    protected override IEnumerable<object> GetEqualityComponents()
    {
      // Equality uses the set and the flag together, so the same set marked used and unused gives
      // two unequal values.
      yield return WeightSet;
      yield return Used;
    }
  }
}
