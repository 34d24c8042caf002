using NorreRo.Common.Domain.Extensions;
using System;
using System.Collections.Generic;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetTestExists;
using PRIRONOR.Certificates.Common.Utils;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State;
/// <summary>
/// Represents the UI-State
/// </summary>
public class SEOITestSetupState : ValidatableAbstractState<SEOITestDto>, IEquatable<SEOITestSetupState>
{
    private readonly IRequestCourier _requestCourier;
    /// <summary>
    /// Gets a value indicating whether the SEOI Test Setup State is enabled.
    /// </summary>
    /// <value>
    /// <c>true</c> if the SEOI Test Setup State is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool Enabled { get; private set; }
    /// <summary>
    /// Gets whether the "as found" Test exists.
    /// <remarks>Evaluates the <br/>'Need<see cref="AsFoundExists" />'</remarks>
    /// </summary>
    public bool? AsFoundExists { get; private set; }

    /// <summary>
    /// Gets the list of test loads.
    /// </summary>
    public IEnumerable<SEOITestLoadState> TestLoadList { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SEOITestSetupState"/> class.
    /// </summary>
    /// <param name="obj">The SEOI test DTO.</param>
    public SEOITestSetupState(SEOITestDto obj, IRequestCourier requestCourier, bool? asFoundTestExists) : base(obj)
    {
        if (obj == null) throw new ArgumentNullException(nameof(obj));
        _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
        // Null means not yet known. EvaluateValidState then looks it up.
        AsFoundExists = asFoundTestExists;
        // Each load is paired with the indication at its position. Single throws if no indication,
        // or more than one, has that position. An unknown AsFoundExists is passed to the loads as
        // false until the lookup updates them.
        TestLoadList = obj.Setup.TestLoadList.Select(d => new SEOITestLoadState(d,
            CurrentValue.Execution.Indications.Single(ind => ind.Value.Position == d.Position),
            AsFoundExists ?? false,
            CurrentValue.Completed,
            CurrentValue.TestSentToAWI,
            CurrentValue.TestId.Stage)).ToList();
    }

    /// <inheritdoc />
    public override async Task EvaluateValidState(CancellationToken cancellationToken)
    {
        // The lookup runs only while AsFoundExists is null, and it must come first because both
        // the Enabled rule and each load read the value. A failed lookup leaves AsFoundExists and
        // the loads unchanged.
        await Pure()
            .TapIf(!AsFoundExists.HasValue, 
                async () =>
                {
                    (await AsFoundTestExists(cancellationToken))
                        .Tap(res => AsFoundExists = res)
                        .Tap(res => TestLoadList.ForEach(x => x.AsFoundExists = res));
                })
            .Tap(() =>
                {
                    // Setup is locked once the test is completed, once any indication is
                    // confirmed, once it is sent to AWI, or in the as-left stage when an as-found
                    // test exists. Outside the as-left stage, AsFoundExists is not read.
                    Enabled = !CurrentValue.Completed 
                              && (CurrentValue.TestId.Stage != CertificateStage.AsLeft.Name || !(AsFoundExists ?? false)) 
                              && !CurrentValue.Execution.Indications.Any(c => c.State.ConfirmationState.Confirmed)
                              && !CurrentValue.TestSentToAWI;
                })
            .Tap(async () =>
                {
                    // The loads are evaluated one after another, after the lookup result has been
                    // copied into them.
                    foreach (SEOITestLoadState item in TestLoadList)
                    {
                        await item.EvaluateValidState(cancellationToken).ConfigureAwait(false);
                    }
                })
            .ConfigureAwait(false);
    }

    /// <summary>
    /// This always queries the as-found stage for the same conveyor and lane, whatever stage is
    /// current.
    /// </summary>
    private async Task<Result<bool, IValidationState>> AsFoundTestExists(CancellationToken cancellationToken)
    {
        return await _requestCourier
            .Send(new GetSEOITestExistsQuery(CertificateStage.AsFound.Name,
                    CurrentValue.TestId.ConveyorNumber,
                    CurrentValue.TestId.LaneNumber),
                cancellationToken)
            .ConfigureAwait(false);
    }

    /// <inheritdoc />
    public override bool Equals(object obj) => Equals(obj as SEOITestSetupState);
    /// <inheritdoc />
    public bool Equals(SEOITestSetupState other)
    {
        // Only Enabled is compared. AsFoundExists and the load states are ignored.
        return other != null &&
               Enabled == other.Enabled;
    }
    /// <inheritdoc />
    public override int GetHashCode()
    {
        return -1711725586 + Enabled.GetHashCode();
    }
}
