/*
 * Loads the method selection, updates the dynamic eccentricity setting on its test plan matrix,
 * saves it, and reports only success or a validation state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetDynamicEccentricityTestPlanMatrix
{
	public class SetDynamicEccentricityTestPlanMatrixCommandHandler : IRequestHandler<SetDynamicEccentricityTestPlanMatrixCommand, Result<Unit, IValidationState>>
	{
		public SetDynamicEccentricityTestPlanMatrixCommandHandler(IMethodSelectionRepository methodSelectionRepository)
		{
			_methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
		}

		public Task<Result<Unit, IValidationState>> Handle(SetDynamicEccentricityTestPlanMatrixCommand request, CancellationToken cancellationToken)
		{
			// Tap changes the loaded aggregate in place without changing the result, so the save
			// sees the update; a failed load skips both the change and the save.
			return _methodSelectionRepository.GetAsync(cancellationToken)
				.Tap(method =>
				{
					method.TestPlanMatrix.Value.SetDynamicEccentricityConfiguration(request.ConfigureDynamicEccentricity);
				})
				.Check(method => _methodSelectionRepository.AddOrUpdateAsync(method, cancellationToken))
				.AsUnit();
		}

		/// <summary>
		/// Set only in the constructor, which rejects null.
		/// </summary>
		private IMethodSelectionRepository _methodSelectionRepository;
	}
}
