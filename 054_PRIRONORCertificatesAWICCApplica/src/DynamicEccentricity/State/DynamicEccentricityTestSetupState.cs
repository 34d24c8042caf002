/*
 * Decides whether the setup section of a dynamic eccentricity test can still be edited. On
 * evaluation it first makes sure it knows whether an as-found test exists. It asks the request
 * courier only when it has no answer yet, and keeps a successful answer so that later evaluations
 * skip the query. It then sets Enabled from the completion, confirmation and sent-to-AWI state.
 * Equality compares only Enabled, not AsFoundExists.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetAsFoundTestExists;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.State
{
    public class DynamicEccentricityTestSetupState : ValidatableAbstractState<DynamicEccentricityTestDto>, IEquatable<DynamicEccentricityTestSetupState>
    {
        private readonly IRequestCourier _requestCourier;

        public bool Enabled { get; private set; }

        /// <summary>
        /// Null means the as-found lookup has not yet produced an answer.
        /// </summary>
        public bool? AsFoundExists { get; private set; }

        public DynamicEccentricityTestSetupState(DynamicEccentricityTestDto obj, 
            IRequestCourier requestCourier,
            bool? asFoundTestExists) : base(obj)
        {
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            // A non-null value passed here means EvaluateValidState sends no query at all.
            AsFoundExists = asFoundTestExists;
        }

        public override async Task EvaluateValidState(CancellationToken cancellationToken)
        {
            await ValidationStateBuilder.Pure()
                .TapIf(!AsFoundExists.HasValue,
                    async () => await AsFoundTestExists(cancellationToken)
                        .Tap(res => AsFoundExists = res))
                .Tap(() =>
                {
                    // AsFoundExists is read only at the AsLeft stage; an unknown one (a failed lookup)
                    // counts as false. Setup locks once anything is confirmed, sent or completed. An as-left
                    // test also locks when an as-found test exists.
                    Enabled = 
                        (!CurrentValue.Completed && 
                        (CurrentValue.TestId.Stage != CertificateStage.AsLeft || !(AsFoundExists ?? false))
                        && !CurrentValue.Execution.LeftIndications.Any(c => c.State.ConfirmationState.Confirmed) 
                        && !CurrentValue.Execution.RightIndications.Any(c => c.State.ConfirmationState.Confirmed))
                        && !CurrentValue.LeftTestSentToAWI
                        && !CurrentValue.RightTestSentToAWI;
                })
                .ConfigureAwait(false);
        }

        private async Task<Result<bool, IValidationState>> AsFoundTestExists(CancellationToken cancellationToken)
        {
            // Looks up the as-found test by the current test's conveyor number, lane number and
            // article id. The result carries either the existence flag or a validation state when
            // the lookup fails.
            return await _requestCourier.Send(
                    new GetDynamicEccentricityAsFoundTestExistsQuery(CurrentValue.TestId.ConveyorNumber,
                        CurrentValue.TestId.LaneNumber, CurrentValue.TestId.ArticleId), cancellationToken)
                .ConfigureAwait(false);
        }

        public override bool Equals(object obj) => Equals(obj as DynamicEccentricityTestSetupState);

        public bool Equals(DynamicEccentricityTestSetupState other) => other != null && Enabled == other.Enabled;

        public override int GetHashCode() => -1711725586 + Enabled.GetHashCode();
    }
}
