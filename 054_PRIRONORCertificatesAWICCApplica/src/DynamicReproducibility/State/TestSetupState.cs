/*
 * Decides whether the setup section of a dynamic reproducibility test can be edited. It may first
 * need to know whether a matching As Found test exists. That answer is either passed in or fetched
 * once through the request courier, then cached in AsFoundExists. Valid evaluation then combines
 * it with the test's completion, confirmed indications and sent status.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Queries.GetDynamicReproducibilityTestExists;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.StateManager;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State
{
    public class TestSetupState : ValidatableAbstractState<DynamicReproducibilityTestDto>, IEquatable<TestSetupState>
    {
        private readonly IRequestCourier _requestCourier;
        public bool Enabled { get; private set; }
        /// <summary>
        /// Null means not yet known, and the next valid evaluation triggers a query.
        /// </summary>
        public bool? AsFoundExists { get; private set; }

        /// <summary>
        /// Passing a known value for asFoundTestExists avoids the lookup query in
        /// EvaluateValidState.
        /// </summary>
        public TestSetupState(DynamicReproducibilityTestDto obj, IRequestCourier requestCourier, bool? asFoundTestExists) : base(obj)
        {
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            AsFoundExists = asFoundTestExists;
        }

        public override async Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // The lookup runs only while AsFoundExists is null. If the lookup fails, the chained
            // Tap that sets Enabled is presumably skipped, so Enabled keeps its previous value.
            _ = await ValidationStateBuilder.Pure()
                                    .TapIf(
                                        !AsFoundExists.HasValue,
                                        () => AsFoundTestExists(cancellationToken)
                                            .Tap((bool res) =>
                                            {
                                                AsFoundExists = res;
                                            }))
                                    .Tap(() =>
                                    {
                                        // For example, an AsLeft test with an existing As Found
                                        // test gives Enabled false. A test in any other stage
                                        // depends only on completion, confirmed indications and
                                        // the sent status. An unknown As Found result counts as
                                        // not existing.
                                        Enabled = !CurrentValue.Completed &&
                                                  (CurrentValue.TestId.Stage != CertificateStage.AsLeft.Name || !(AsFoundExists ?? false)) &&
                                                  !CurrentValue.Execution.Indications.Any(c => c.Confirmed) && !CurrentValue.TestSentToAWI;
                                    })
                                    .ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the exists query keyed by the current test id and passes its result or validation
        /// state through unchanged.
        /// </summary>
        private async Task<Result<bool, IValidationState>> AsFoundTestExists(CancellationToken cancellationToken)
        {
            return await _requestCourier.Send(new GetDynamicReproducibilityAsFoundTestExistsQuery(CurrentValue.TestId), cancellationToken)
                                        .ConfigureAwait(false);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TestSetupState);
        }

        public bool Equals(TestSetupState other)
        {
            // Only Enabled is compared, so a change in AsFoundExists alone does not make two
            // states differ.
            return other is not null &&
                   Enabled == other.Enabled;
        }

        public override int GetHashCode()
        {
            return -1711725586 + Enabled.GetHashCode();
        }
    }
}
