/*
 * Identifies a test group by component and stage, keeping the component type only as data.
 * Instances come only from Create, which validates the candidate. Equality and ordering both use
 * the same two parts, component id and stage.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.ValueObjects;

public sealed class TestGroupId : ValueObject, System.IComparable<TestGroupId>
{
    public required ComponentId ComponentId { get; init; }
    public required ComponentType ComponentType { get; init; }
    public required TestStage Stage { get; init; }
    
    /// <summary>
    /// The private constructor means other code cannot create an id without passing through Create
    /// and its validation.
    /// </summary>
    private TestGroupId() {}
    
    /// <summary>
    /// Copies the three candidate fields unchanged once validation passes. A failed check yields no
    /// id.
    /// </summary>
    internal static Result<TestGroupId, IValidationState> Create(TestGroupIdCandidate candidate) =>
        Validate(candidate)
            .Map(_ => new TestGroupId
            {
                ComponentId = candidate.ComponentId,
                ComponentType = candidate.ComponentType,
                Stage = candidate.TestStage
            });
    
    private static Result<Unit, IValidationState> Validate(TestGroupIdCandidate candidate)
    {
        // A null candidate is handled here rather than through the returned validation state.
        candidate.ThrowIfNull();
        // Only ComponentId is checked, and only for null. ComponentType and TestStage are taken as
        // given.
        return ValidationStateBuilder
            .Pure()
            .AppendErrors(candidate.ComponentId.AutoRequireArgument().NotNull().Errors);
    }

    /// <summary>
    /// Two ids with the same component and stage are equal even if their component types differ.
    /// </summary>
    /// <summary>
    /// Orders by component, then stage, as equality compares them (entity ids must be comparable).
    /// </summary>
    public int CompareTo(TestGroupId other)
    {
        // A null other compares greater, so null sorts before any id.
        if (other is null) return 1;
        // Component id is the primary key. Two ids for different components are ordered by
        // component alone, whatever their stages.
        var byComponent = ComponentId.CompareTo(other.ComponentId);
        // Stage breaks ties within one component, so ComponentType never affects the order.
        return byComponent != 0 ? byComponent : Stage.CompareTo(other.Stage);
    }

    /// <summary>
    /// Yields only component id and stage, matching CompareTo, so two ids that compare as 0 are
    /// also equal.
    /// </summary>
    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return ComponentId;
        yield return Stage;
    }
}
