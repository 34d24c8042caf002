/*
 * Moves a stored dynamic repeatability test back to its previous indication range in answer to a
 * MediatR command. The stage and test identifier are built from the request and checked. The test
 * is then loaded, asked to step back a range with help from the indication service, and saved.
 * Each step depends on the success of the step before it, and AsUnit turns the chain into the Unit
 * result the handler returns.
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


namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetPreviousIndicationRange
{
    /// <summary>
    /// Succeeds with Unit. Otherwise it returns the validation state of the first step that failed.
    /// </summary>
    public class SetPreviousDynamicRepeatabilityIndicationRangeCommandHandler : IRequestHandler<SetPreviousDynamicRepeatabilityIndicationRangeCommand, Result<Unit, IValidationState>>
    {
		#region private members

		/// <summary>
		/// Used for both the load and the save of the same test aggregate.
		/// </summary>
		private readonly IDynamicRepeatabilityTestRepository _repeatabilityTestRepository;
		/// <summary>
		/// The handler only hands this to SetPreviousIndicationRange and never uses it directly.
		/// </summary>
		private readonly IAWIIndicationService _indicationService;

		#endregion

		#region ctors

		/// <summary>
		/// A null dependency throws at construction.
		/// </summary>
		public SetPreviousDynamicRepeatabilityIndicationRangeCommandHandler(IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository, IAWIIndicationService indicationService)
		{
			_repeatabilityTestRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
			_indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
		}

		#endregion

		public Task<Result<Unit, IValidationState>> Handle(SetPreviousDynamicRepeatabilityIndicationRangeCommand request, CancellationToken cancellationToken)
		{
			// A null request is treated as a caller error and throws, not returned as a failed
			// Result.
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// CertificateStage.Create must succeed before the identifier is built. The repository
			// is reached only when both the stage and the identifier are valid.
			return
				//new convention: AsyncResultExtensionsRightOperand
				//old convention:  'CertificateStage.Create(request.CertificateTestId.Stage)' cannot be accessed with an instance reference; qualify it with a type name instead
				ResultExtensions.Bind(CertificateStage.Create(request.CertificateTestId.Stage), stage => CertificateTestId.Create(stage, request.CertificateTestId.ArticleId, request.CertificateTestId.LaneNumber, request.CertificateTestId.ConveyorNumber))
				.Bind(testId => //AsyncResultExtensionsRightOperand
				{
					// If the test cannot be loaded, or SetPreviousIndicationRange fails, the save
					// never runs. On success, Check passes the same test instance on to
					// AddOrUpdateElementAsync.
					return ValidationStateBuilder.AsUnit(_repeatabilityTestRepository.GetAsync(testId, cancellationToken)
					.Check(test => test.SetPreviousIndicationRange(request.IndicationId, _indicationService))
					.Check(test => _repeatabilityTestRepository.AddOrUpdateElementAsync(test, cancellationToken, true)));
				})
				;
		}
    }
}
