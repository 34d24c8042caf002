/*
 * Decides whether the test setup can still be edited. Before computing the flag, it checks once
 * through the request courier whether an as-found repeatability test exists for the same conveyor,
 * lane and article. It keeps that answer so the parent can hand it to the next instance. Setup is
 * then enabled only for an incomplete, unsent test with no confirmed indication, and for an
 * as-left test only when no as-found test is known.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetAsFoundTestExists;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.State;

public class DynamicRepeatabilityTestSetupState : ValidatableAbstractState<DynamicRepeatabilityDto>, IEquatable<DynamicRepeatabilityTestSetupState>
{
    private readonly IRequestCourier _requestCourier;

    public bool Enabled { get; private set; }
    /// <summary>
    /// Null until the lookup succeeds or a previous state supplies it.
    /// </summary>
    public bool? AsFoundExists { get; private set; }

    public DynamicRepeatabilityTestSetupState(
        DynamicRepeatabilityDto obj,
        IRequestCourier requestCourier,
        bool? asFoundTestExists) : base(obj)
    {
        _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
        AsFoundExists = asFoundTestExists;
    }

    public override async Task EvaluateValidState(CancellationToken cancellationToken)
    {
        // The lookup runs only when AsFoundExists is null, and a successful result is cached
        // before Enabled is computed.
        await ValidationStateBuilder.Pure()
            .TapIf(
                !AsFoundExists.HasValue,
                async () => await AsFoundTestExists(cancellationToken)
                .Tap(res => AsFoundExists = res))
            .Tap(() =>
            {
                // An unknown as-found answer counts as absent. Example: an incomplete, unsent
                // as-left test with no confirmed indication is disabled once AsFoundExists is
                // true, but enabled when it is false or null.
                Enabled = !CurrentValue.Completed
                          && !(CurrentValue.TestId.Stage == CertificateStage.AsLeft && (AsFoundExists ?? false))
                          && !CurrentValue.Execution.Indications.Any(c => c.State.ConfirmationState.Confirmed)
                          && !CurrentValue.TestSentToAWI;
            }).ConfigureAwait(false);
    }

    private async Task<Result<bool, IValidationState>> AsFoundTestExists(CancellationToken cancellationToken)
    {
        // The query carries no stage, only conveyor, lane and article.
        return await _requestCourier.Send(new GetDynamicRepeatabilityAsFoundTestExistsQuery(CurrentValue.TestId.ConveyorNumber, CurrentValue.TestId.LaneNumber, CurrentValue.TestId.ArticleId), cancellationToken)
                                    .ConfigureAwait(false);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as DynamicRepeatabilityTestSetupState);
    }

    /// <summary>
    /// Equality uses Enabled only, and AsFoundExists is ignored.
    /// </summary>
    public bool Equals(DynamicRepeatabilityTestSetupState other)
    {
        return other is not null &&
               Enabled == other.Enabled;
    }

    public override int GetHashCode()
    {
        // The hash depends only on Enabled, matching Equals.
        int hashCode = -1711725586;
        hashCode += Enabled.GetHashCode();
        return hashCode;
    }
}
