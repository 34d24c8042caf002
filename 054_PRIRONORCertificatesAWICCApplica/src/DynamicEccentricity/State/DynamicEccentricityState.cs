using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using NorreRo.Common.Domain.StateManager;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.State
{
    /// <summary>
    /// Composite state of Dynamic Eccentricity, containing setup, execution and actions.
    /// </summary>
    public class DynamicEccentricityState :
        ValidatableAbstractState<DynamicEccentricityTestDto>,
        IEquatable<DynamicEccentricityState>
    {
        /// <summary>
        /// Setup sub-state
        /// </summary>
        /// <remarks>
        /// Dto reference is passed here, so once Dto changes, state is up to date
        /// </remarks>
        public DynamicEccentricityTestSetupState SetupState { get; }

        /// <summary>
        /// Execution sub-state
        /// </summary>
        /// <remarks>
        /// Dto reference is passed here, so once Dto changes, state is up to date
        /// </remarks>
        public DynamicEccentricityTestExecutionState ExecutionState { get; }

        /// <summary>
        /// Actions sub-state
        /// </summary>
        /// <remarks>
        /// Dto reference is passed here, so once Dto changes, state is up to date
        /// </remarks>
        public DynamicEccentricityTestActionsState ActionsState { get; }

        public DynamicEccentricityState(
            DynamicEccentricityTestDto dto,
            IDynamicEccentricityNumberOfWeighingsService weighingsService,
            IRequestCourier requestCourier,
            DynamicEccentricityState previousState) :
            base(dto)
        {
            // previousState is null for the first state, so AsFoundExists is then passed as null;
            // only the setup sub-state carries anything over from the previous state.
            SetupState = new DynamicEccentricityTestSetupState(dto, requestCourier, previousState?.SetupState.AsFoundExists);
            ExecutionState = new DynamicEccentricityTestExecutionState(dto, weighingsService);
            ActionsState = new DynamicEccentricityTestActionsState(dto);

            RegisterStates(SetupState, ExecutionState, ActionsState);
        }
        #region Equality

        /// <summary>
        /// A null or any other type becomes null through 'as', so this returns false.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as DynamicEccentricityState);

        /// <summary>
        /// Equality rests only on the three sub-states; the dto given to the base and the previous
        /// state are not compared. A null other is never equal.
        /// </summary>
        public bool Equals(DynamicEccentricityState other) =>
            other is not null &&
            EqualityComparer<DynamicEccentricityTestSetupState>.Default.Equals(SetupState, other.SetupState) &&
            EqualityComparer<DynamicEccentricityTestExecutionState>.Default.Equals(ExecutionState, other.ExecutionState) &&
            EqualityComparer<DynamicEccentricityTestActionsState>.Default.Equals(ActionsState, other.ActionsState);

        public override int GetHashCode()
        {
            int hashCode = 1213057770;
            // These lines hash the same three sub-states that Equals compares, so equal states get
            // equal hashes; change both together. The multiply and add may overflow and rely on
            // unchecked wrap-around.
            hashCode = hashCode * -1521134295 + EqualityComparer<DynamicEccentricityTestSetupState>.Default.GetHashCode(SetupState);
            hashCode = hashCode * -1521134295 + EqualityComparer<DynamicEccentricityTestExecutionState>.Default.GetHashCode(ExecutionState);
            hashCode = hashCode * -1521134295 + EqualityComparer<DynamicEccentricityTestActionsState>.Default.GetHashCode(ActionsState);
            return hashCode;
        }
        #endregion

    }

}
