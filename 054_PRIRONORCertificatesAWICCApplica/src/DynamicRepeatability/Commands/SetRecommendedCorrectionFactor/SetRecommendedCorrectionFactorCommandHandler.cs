/*
 * Sets a recommended correction factor on a stored dynamic repeatability test. The handler reads
 * the device settings and builds the test identifier from the request. It turns the device's
 * automatic type into an AutomaticWeighingType, then loads the test and applies the factor with
 * that type. It saves the test last. Any failed step stops the rest, and that failure is what the
 * handler returns.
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
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetRecommendedCorrectionFactor
{
    /// <summary>
    /// Unlike the range handlers, the stage is passed straight to CertificateTestId.Create, without
    /// its own CertificateStage step.
    /// </summary>
    public class SetRecommendedCorrectionFactorCommandHandler : IRequestHandler<SetRecommendedCorrectionFactorCommand, Result<Unit, IValidationState>>
    {
		#region private members

		IDynamicRepeatabilityTestRepository _dynamicRepeatabilityRepository;
		IDeviceSettingsService _deviceSettingsService;

		#endregion

		#region ctors
		/// <summary>
		/// A null dependency throws here, not when the handler is first used.
		/// </summary>
		public SetRecommendedCorrectionFactorCommandHandler(IDynamicRepeatabilityTestRepository dynamicRepeatabilityTestRepository, IDeviceSettingsService deviceSettingsService)
		{
			_dynamicRepeatabilityRepository = dynamicRepeatabilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTestRepository));
			_deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
		}

		#endregion

		public async Task<Result<Unit, IValidationState>> Handle(SetRecommendedCorrectionFactorCommand request, CancellationToken cancellationToken)
		{
			// A null request throws instead of producing a validation failure.
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// The settings are fetched before the request's identifier is checked, so this call
			// runs even for requests that then fail. ConfigureAwait(false) means the rest of the
			// method does not have to resume on the caller's context.
			var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

			return await ValidationStateBuilder.AsUnit(CertificateTestId.Create(request.CertificateTestId.Stage, request.CertificateTestId.ArticleId, request.CertificateTestId.LaneNumber, request.CertificateTestId.ConveyorNumber)
			.Bind(testId => //AsyncResultExtensionsRightOperand
			{
				// The device type is checked only after the test identifier is valid. An invalid
				// type stops the chain before the test is loaded. The save runs only if both the
				// load and SetRecommendedCorrectionFactor succeed.
				return
				AutomaticWeighingType.Create(deviceSettings.AutomaticDeviceType)
				.Bind(automaticWeighingType => _dynamicRepeatabilityRepository.GetAsync(testId, cancellationToken)
				.Check(test => test.SetRecommendedCorrectionFactor(request.Value, automaticWeighingType)))
				.Check(test => _dynamicRepeatabilityRepository.AddOrUpdateElementAsync(test, cancellationToken, true)); //AsyncResultExtensionsBothOperands
			})).ConfigureAwait(false);
		}
    }
}
