/*
 * Aggregates the correction factor state by building indications, lane/conveyor and actions child
 * states over one DTO and registering them with the base state. The stage and the dynamic-test
 * answer carry over from the previous state, and the request courier queries only what is still
 * unknown. EvaluateValidState resolves those values, passes the stage to the indications state and
 * derives IsGlobalAsFoundApplicable. It calls the base evaluation only after that. Equality and
 * hashing look only at the three child states.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetAnyDynamicTestExists;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.State
{
    public class CorrectionFactorState : ValidatableAbstractState<CorrectionFactorDto>, IEquatable<CorrectionFactorState>
    {
        /// <summary>
        /// Sends the stage and dynamic-test queries; it is required at construction.
        /// </summary>
        private readonly IRequestCourier _requestCourier;

        public CorrectionFactorIndicationsState IndicationsState { get; }
        public CorrectionFactorLaneConveyorState LaneConveyorState { get; }
        public CorrectionFactorActionsState ActionsState { get; }

        public bool? DynamicTestExists { get; private set; }
        public bool IsGlobalCorrectionFactor { get; private set; }
        public string CurrentStage { get; private set; }
        public bool CanEditAsFound { get; private set; }
        public bool IsGlobalAsFoundApplicable { get; private set; }

        public CorrectionFactorState(
            CorrectionFactorDto dto, 
            IRequestCourier requestCourier,
            IDeviceSettingsService deviceSettingsService, 
            CorrectionFactorState previousState)
            : base(dto)
        {
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            // The device settings service is not kept here; it is checked and passed on to the
            // lane/conveyor state.
            if (deviceSettingsService == null)
            {
                throw new ArgumentNullException(nameof(deviceSettingsService));
            }

            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // With no previous state the stage starts as null and is queried during evaluation.
            CurrentStage = previousState?.CurrentStage;
            IndicationsState = new CorrectionFactorIndicationsState(dto);
            LaneConveyorState = new CorrectionFactorLaneConveyorState(dto, deviceSettingsService, previousState);
            // The actions state receives the stage known at this point, the carried-over one, and
            // keeps it for its whole life.
            ActionsState = new CorrectionFactorActionsState(dto, CurrentStage);
            DynamicTestExists = previousState?.DynamicTestExists;
            // Fixed once from the type name, before any evaluation.
            IsGlobalCorrectionFactor = CurrentValue.CorrectionFactorType == CorrectionFactorType.Global.Name;
            RegisterStates(IndicationsState,
                LaneConveyorState,
                ActionsState);
        }

        public override async Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // The stage is queried only when it is blank, and Tap writes it back so the later
            // steps see it. The indications state must receive it next, because its package and
            // matrix rules compare against CurrentStage. Example: for a Global type in AsLeft with
            // no GlobalCorrectionFactorAsFound value, IsGlobalAsFoundApplicable is false, and in
            // AsFound it is true.
            await ValidationStateBuilder.Pure()
                .CheckIf(stage => string.IsNullOrWhiteSpace(CurrentStage),
                    _ => GetCertificateStage(cancellationToken).Tap(stage => CurrentStage = stage))
                .Tap(() => IndicationsState.CurrentStage = CurrentStage)
                .CheckIf(!DynamicTestExists.HasValue,
                    _ => CheckIfAnyDynamicTestsExists(CurrentStage, cancellationToken).Tap(exists => DynamicTestExists = exists))
                .Tap(_ => IsGlobalAsFoundApplicable = IsGlobalCorrectionFactor && 
                (CurrentStage == CertificateStage.AsFound.Name 
                || (CurrentStage == CertificateStage.AsLeft.Name 
                && CurrentValue.GlobalCorrectionFactorAsFound.HasValue))).ConfigureAwait(false);
            // The base evaluation runs only after the stage and the flags above are settled.
            await base.EvaluateValidState(cancellationToken).ConfigureAwait(false);
        }

        private async Task<Result<string, IValidationState>> GetCertificateStage(CancellationToken cancellationToken)
        {
            // The Result holds either the stage name or the validation state returned for a failed
            // query.
            return await _requestCourier.Send<string>(new GetCertificateStageQuery(), cancellationToken).ConfigureAwait(false);
        }

        private async Task<Result<bool, IValidationState>> CheckIfAnyDynamicTestsExists(string currentStage, CancellationToken cancellationToken)
        {
          // The query is scoped to a stage, so it depends on the stage resolved just before it.
          return await _requestCourier.Send<bool>(new GetAnyDynamicTestExistsQuery(currentStage), cancellationToken).ConfigureAwait(false);
        }

        #region Overrides to base class

        public override bool Equals(object obj)
        {
            return Equals(obj as CorrectionFactorState);
        }

        /// <summary>
        /// The stage, the dynamic-test answer and the global flags take no part in equality.
        /// </summary>
        public bool Equals(CorrectionFactorState other)
        {
            return other != null && 
                EqualityComparer<CorrectionFactorIndicationsState>.Default.Equals(IndicationsState, other.IndicationsState) && 
                EqualityComparer<CorrectionFactorLaneConveyorState>.Default.Equals(LaneConveyorState, other.LaneConveyorState) && 
                EqualityComparer<CorrectionFactorActionsState>.Default.Equals(ActionsState, other.ActionsState);
        }

        public override int GetHashCode()
        {
            var hashCode = -2098367119;
            hashCode = hashCode * -1521134295 + EqualityComparer<CorrectionFactorIndicationsState>.Default.GetHashCode(IndicationsState);
            hashCode = hashCode * -1521134295 + EqualityComparer<CorrectionFactorLaneConveyorState>.Default.GetHashCode(LaneConveyorState);
            hashCode = hashCode * -1521134295 + EqualityComparer<CorrectionFactorActionsState>.Default.GetHashCode(ActionsState);
            return hashCode;
        }

        #endregion
    }
}
