/*
 * Works out which setup controls of a static eccentricity test are available. It uses the test DTO
 * plus whether an AsFound test exists for the same conveyor and lane. The caller may pass that
 * answer in. When it is null, EvaluateValidState first fetches it through the request courier and
 * stores it in AsFoundExists. It then computes Enabled, TestLoadEnabled and MpeEnabled, in that
 * order.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetTestExists;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.StateManager;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State;

public class StaticEccentricityTestSetupState : ValidatableAbstractState<StaticEccentricityDto>, IEquatable<StaticEccentricityTestSetupState>
{
    private readonly IRequestCourier _requestCourier;

    public bool Enabled { get; private set; }
    public bool TestLoadEnabled { get; private set; }
    public bool MpeEnabled { get; private set; }
    /// <summary>
    /// Null means not yet known. Once set, later evaluations reuse it without sending the query
    /// again.
    /// </summary>
    public bool? AsFoundExists { get; private set; }

    public StaticEccentricityTestSetupState(StaticEccentricityDto obj, IRequestCourier requestCourier, bool? asFoundTestExists) : base(obj)
    {
        if (obj is null)
        {
            throw new ArgumentNullException(nameof(obj));
        }

        _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));

        AsFoundExists = asFoundTestExists;
    }

    public override async Task EvaluateValidState(CancellationToken cancellationToken)
    {
        await ValidationStateBuilder.Pure()
            //Populate if empty
            .TapIf(!AsFoundExists.HasValue, async () => await AsFoundTestExists(cancellationToken).Tap(res => AsFoundExists = res))
            .Tap(() =>
            {
                // Blocked when the test is completed, has a confirmed indication or was sent to
                // AWI. An AsLeft test is also blocked when an AsFound test exists: stage AsLeft
                // with AsFoundExists true gives false. A value that is still unknown counts as no
                // AsFound test.
                Enabled = !CurrentValue.Completed && (CurrentValue.TestId.Stage != CertificateStage.AsLeft.Name || !AsFoundExists.GetValueOrDefault()) && !CurrentValue.Execution.Indications.Any(c => c.Confirmed) && !CurrentValue.TestSentToAWI;
            })
            .Tap(() =>
            {
                TestLoadEnabled = !CurrentValue.Completed && (!AsFoundExists.GetValueOrDefault() || CurrentValue.TestId.Stage != CertificateStage.AsLeft.Name) && !CurrentValue.TestSentToAWI && !CurrentValue.Execution.Indications.Any(d => d.Confirmed);
                // MpeEnabled reads TestLoadEnabled from the line above, so these two assignments
                // must keep this order.
                MpeEnabled = TestLoadEnabled && CurrentValue.Tolerance == AwiccTolerance.CustomTolerance.Name;
            }).ConfigureAwait(false);
    }

    private async Task<Result<bool, IValidationState>> AsFoundTestExists(CancellationToken cancellationToken)
    {
        // Always asks about the AsFound stage on this test's conveyor and lane, whatever stage the
        // current test is in.
        return await _requestCourier.Send(new GetStaticEccentricityExistsQuery(CertificateStage.AsFound.Name, CurrentValue.TestId.ConveyorNumber, CurrentValue.TestId.LaneNumber), cancellationToken).ConfigureAwait(false);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as StaticEccentricityTestSetupState);
    }

    /// <summary>
    /// Only Enabled takes part in equality and hashing; the load, MPE and AsFound values are
    /// ignored.
    /// </summary>
    public bool Equals(StaticEccentricityTestSetupState other)
    {
        return other is not null &&
               Enabled == other.Enabled;
    }

    public override int GetHashCode()
    {
        return -1711725586 + Enabled.GetHashCode();
    }
}
