using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Contracts;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicCalibrations.Commands.DiscardCalibrationResult
{

	/// <summary>
	/// Handles the discarding of calibration results for a dynamic calibration.
	/// </summary>
	public sealed class DiscardCalibrationResultCommandHandler : IRequestHandler<DiscardCalibrationResultCommand, Result<Unit, IValidationState>>
	{

		private readonly IDynamicCalibrationRepository _repository;
		/// <summary>
		/// The repository is required; a null one throws here rather than when a command is
		/// handled.
		/// </summary>
		public DiscardCalibrationResultCommandHandler(IDynamicCalibrationRepository repository)
		{
			_repository = repository ?? throw new ArgumentNullException(nameof(repository));
		}

		/// <summary>
		/// Handles the command to discard calibration results for a dynamic calibration.
		/// </summary>
		/// <param name="request">Command containing the state with the calibration test ID to discard</param>
		/// <param name="cancellationToken">Used by other objects or threads to receive notice of cancellation</param>
		/// <returns>Result with Unit (success) or validation errors (failure)</returns>
		public Task<Result<Unit, IValidationState>> Handle(DiscardCalibrationResultCommand request, CancellationToken cancellationToken)
		{
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// Delete the calibration result from the repository
			return request.State
				.ToTestId()
				.Check(id => _repository.RemoveAsync(id, cancellationToken))
				.AsUnit();
		}

	}

}
