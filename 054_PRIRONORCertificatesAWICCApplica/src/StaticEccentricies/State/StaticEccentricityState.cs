/*
 * Combines the setup, execution and actions states of a static eccentricity test, each built from
 * the same DTO. All three are registered with the validatable base state, which evaluates them
 * together. Setup also receives the request courier and the as-found flag of the previous state,
 * and actions receive the audit service. Equality and hashing are defined by the three sub-states.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State
{
	public class StaticEccentricityState : NorreRo.Common.Domain.StateManager.ValidatableAbstractState<StaticEccentricityDto>, IEquatable<StaticEccentricityState>
	{
		public StaticEccentricityTestSetupState SetupState { get; }
		public StaticEccentricityTestExecutionState ExecutionState { get; }
		public StaticEccentricityTestActionsState ActionsState { get; }

		public StaticEccentricityState( 
			StaticEccentricityDto dto, 
			IRequestCourier requestCourier,
			StaticEccentricityState previousState,
			IStaticEccentricityAuditService auditService) : base( dto )
		{
			// previousState is null on the first evaluation, so the as-found flag passed is then
			// null rather than false; otherwise the previous setup state's flag carries over.
			SetupState = new StaticEccentricityTestSetupState( dto, requestCourier, previousState?.SetupState.AsFoundExists );
			ExecutionState = new StaticEccentricityTestExecutionState( dto );
			ActionsState = new StaticEccentricityTestActionsState( dto, auditService );

			// The three sub-states are handed to the base here, in setup, execution, actions
			// order.
			RegisterStates( SetupState, ExecutionState, ActionsState);
		}

		/// <summary>
		/// An invalid test is first evaluated as a valid one, then its errors switch off what they name (a load
		/// not made of the weights switches off the readings): its load and actions stay open to mend it.
		/// </summary>
		public override async Task EvaluateInvalidState( ValidationErrorCollection validationErrors, CancellationToken cancellationToken )
		{
			// The base step must run second so that the changes driven by the errors are the last
			// ones applied over the valid evaluation.
			await EvaluateValidState( cancellationToken ).ConfigureAwait( false );
			await base.EvaluateInvalidState( validationErrors, cancellationToken ).ConfigureAwait( false );
		}


		public override bool Equals( object obj )
		{
			return Equals( obj as StaticEccentricityState );
		}

		public bool Equals( StaticEccentricityState other )
		{
			// Two states are equal when all three sub-states are equal under their default
			// comparers. A null argument gives false, and so does an object of another type passed
			// through Equals(object).
			return other is not null &&
				   EqualityComparer<StaticEccentricityTestSetupState>.Default.Equals( SetupState, other.SetupState ) &&
				   EqualityComparer<StaticEccentricityTestExecutionState>.Default.Equals( ExecutionState, other.ExecutionState ) &&
				   EqualityComparer<StaticEccentricityTestActionsState>.Default.Equals( ActionsState, other.ActionsState );
		}

		public override int GetHashCode()
		{
			// Combines the sub-states in the same order Equals compares them, so equal states give
			// equal hashes; the multiplications wrap on overflow in the default unchecked context.
			int hashCode = 1213057770;
			hashCode = hashCode * -1521134295 + EqualityComparer<StaticEccentricityTestSetupState>.Default.GetHashCode( SetupState );
			hashCode = hashCode * -1521134295 + EqualityComparer<StaticEccentricityTestExecutionState>.Default.GetHashCode( ExecutionState );
			hashCode = hashCode * -1521134295 + EqualityComparer<StaticEccentricityTestActionsState>.Default.GetHashCode( ActionsState );
			return hashCode;
		}

		
	}

}
