/*
 * Validates a static eccentricity DTO through the base evaluator, then evaluates a state object
 * built from it. Each new state is linked to the state kept from the previous evaluation.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State
{
	public sealed class StaticEccentricityStateManager : ValidatableStateManagerEvaluator<StaticEccentricityDto>
	{
		readonly IRequestCourier _requestCourier;
		private IStaticEccentricityAuditService _auditService;

		public StaticEccentricityStateManager(
			IRequestCourier requestCourier,
			IStaticEccentricityAuditService auditService,
			IDataValidator<StaticEccentricityDto> validator 
			) : base( validator )
		{
			_requestCourier = requestCourier ?? throw new ArgumentNullException( nameof( requestCourier ) );
			_auditService = auditService ?? throw new ArgumentNullException( nameof( auditService ) );
		}

		public override async Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation( StaticEccentricityDto dto, CancellationToken cancellationToken = default )
		{
			// On the first call there may be no previous state; the null-conditional chain then
			// passes null, and the new state starts without a carried as-found flag.
			return await EvaluateObjectState( new StaticEccentricityState( dto,
				_requestCourier, GetPreviousState()?.CurrentValue?.CurrentState, _auditService ), cancellationToken ).ConfigureAwait( false );

		}

		/// <summary>
		/// Predicate that matches validation errors raised on the setup's test load; a null error
		/// gives false rather than throwing.
		/// </summary>
		public static Func<ValidationError, bool> TestLoadErrorsFilter => err => err?.PropertyName == nameof( StaticEccentricityTestSetupDto.TestLoad );
	}
}
