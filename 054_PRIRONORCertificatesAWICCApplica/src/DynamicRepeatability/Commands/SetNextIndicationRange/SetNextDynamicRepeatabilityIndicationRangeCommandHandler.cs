/*
 * Moves a stored dynamic repeatability test to its next indication range when a MediatR command
 * arrives. The handler checks the stage and certificate test identifier from the request, loads
 * the test, and asks it to change its range using the indication service. It then saves the test.
 * Each step runs only if the one before it succeeded, and a failure stops the chain.
 */
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using static CSharpFunctionalExtensions.Result;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using NorreRo.Common.Domain.Common.ValueObjects;


namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetNextIndicationRange
{
    /// <summary>
    /// Returns Unit on success and an IValidationState from the step that failed otherwise.
    /// </summary>
    public class SetNextDynamicRepeatabilityIndicationRangeCommandHandler : IRequestHandler<SetNextDynamicRepeatabilityIndicationRangeCommand, Result<Unit, IValidationState>>
    {
		#region private members

		/// <summary>
		/// One repository both reads and saves the test, so the save goes to the same store the
		/// test was loaded from.
		/// </summary>
		private readonly IDynamicRepeatabilityTestRepository _repeatabilityTestRepository;
		/// <summary>
		/// The handler never calls this service itself; it is only passed into the aggregate's
		/// range change.
		/// </summary>
		private readonly IAWIIndicationService _indicationService;

		#endregion

		#region ctors

		/// <summary>
		/// A missing dependency throws when the handler is built, not partway through a command.
		/// </summary>
		public SetNextDynamicRepeatabilityIndicationRangeCommandHandler(IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository, IAWIIndicationService indicationService)
		{
			_repeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
			_indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
		}

		#endregion

		public Task<Result<Unit, IValidationState>> Handle(SetNextDynamicRepeatabilityIndicationRangeCommand request, CancellationToken cancellationToken)
		{
			// A null request throws instead of becoming a validation failure.
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// The stage is checked first. An invalid stage stops the chain before
			// CertificateTestId.Create runs, and an invalid identifier stops it before the
			// repository is used.
			return
				//new convention: AsyncResultExtensionsRightOperand
				//old convention:  'CertificateStage.Create(request.CertificateTestId.Stage)' cannot be accessed with an instance reference; qualify it with a type name instead
				ResultExtensions.Bind(CertificateStage.Create(request.CertificateTestId.Stage), stage => CertificateTestId.Create(stage, request.CertificateTestId.ArticleId, request.CertificateTestId.LaneNumber, request.CertificateTestId.ConveyorNumber))
				.Bind(testId => //AsyncResultExtensionsRightOperand
				{
					// Check keeps the loaded test as the value, so the save gets the instance that
					// SetNextIndicationRange changed. If the range change fails, the save is
					// skipped.
					return ValidationStateBuilder.AsUnit(_repeatabilityTestRepository.GetAsync(testId, cancellationToken)
					.Check(test => test.SetNextIndicationRange(request.IndicationId, _indicationService))
					.Check(test => _repeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true)));
				})
				;
		}
    }
}
