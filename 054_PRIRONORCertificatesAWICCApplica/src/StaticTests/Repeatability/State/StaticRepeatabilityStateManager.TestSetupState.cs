/*
 * Works out whether test loading and the MPE input are enabled during test setup.
 * EvaluateValidState first learns whether an AsFound test exists for the same conveyor, lane and
 * range by sending a query through the request courier, and it stores that answer. It then derives
 * TestLoadEnabled and, after that, MpeEnabled from it. Passing a known value to the constructor
 * skips the lookup.
 */
using System;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetTestExists;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State
{
    public class StaticRepeatabilityTestSetupState :
        ValidatableAbstractState<StaticRepeatabilityDto>,
        IEquatable<StaticRepeatabilityTestSetupState>
    {
        /// <summary>
        /// Carries the AsFound existence query to its handler, and the constructor requires it to
        /// be non-null.
        /// </summary>
        private readonly IRequestCourier _requestCourier;

        public bool TestLoadEnabled { get; private set; }
        public bool MpeEnabled { get; private set; }
        /// <summary>
        /// Null means the answer is not yet known, and a valid evaluation will look it up. Once it
        /// is set, later evaluations reuse it.
        /// </summary>
        public bool? AsFoundExists { get; private set; }

        public StaticRepeatabilityTestSetupState(
            StaticRepeatabilityDto obj,
            IRequestCourier requestCourier,
            bool? asFoundExists) : base(obj)
        {
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            AsFoundExists = asFoundExists;
        }

        public override async Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // The lookup runs only while AsFoundExists has no value, so an answer that is already
            // stored is never queried again.
            await ValidationStateBuilder.Pure()
                .TapIf(!AsFoundExists.HasValue, () =>
                    AsFoundTestExists(cancellationToken)
                        .Tap(exists =>
                        {
                            // Stores the answer so that later evaluations of this instance skip
                            // the query.
                            AsFoundExists = exists;
                        }))
                .Tap(() =>
                {
                    // AsFoundExists is read only when the stage is AsLeft; an unknown one (a failed
                    // lookup) counts as false.
                    TestLoadEnabled = !CurrentValue.IsCompleted &&
                        !((CurrentValue.Id.Stage == CertificateStage.AsLeft.Name && (AsFoundExists ?? false)) ||
                          CurrentValue.Execution.Indications.Any(c => c.Indication.State.ConfirmationState.Confirmed)) &&
                        !CurrentValue.TestSentToAWI;
                })
                .Tap(_ =>
                {
                    // Must run after the TestLoadEnabled step because it reads that flag. MPE
                    // opens only when loading is open and the tolerance name equals the custom
                    // tolerance name, so an open load with any other tolerance gives false.
                    MpeEnabled = TestLoadEnabled && CurrentValue.Tolerance == AwiccTolerance.CustomTolerance.Name;
                })
                .ConfigureAwait(false);
        }
        
        
        /// <summary>
        /// Always asks about the AsFound stage, whatever the current stage is, using the current
        /// test's conveyor, lane and range number.
        /// </summary>
        private async Task<Result<bool, IValidationState>> AsFoundTestExists(
            CancellationToken cancellationToken)
            => await _requestCourier.Send(
                new GetStaticRepeatabilityTestExistsQuery(
                    CertificateStage.AsFound.Name,
                    CurrentValue.Id.ConveyorNumber,
                    CurrentValue.Id.LaneNumber,
                    CurrentValue.RangeNumber),
                cancellationToken).ConfigureAwait(false);
        #region Equality members

        /// <summary>
        /// Only MpeEnabled is compared, so states that differ in TestLoadEnabled or AsFoundExists
        /// are equal. GetHashCode uses the same single flag.
        /// </summary>
        public bool Equals(StaticRepeatabilityTestSetupState other)
        {
            return other is not null &&
                   MpeEnabled == other.MpeEnabled;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as StaticRepeatabilityTestSetupState);
        }

        public override int GetHashCode()
        {
            return -1711725586 + MpeEnabled.GetHashCode();
        }

        #endregion
    }
}
