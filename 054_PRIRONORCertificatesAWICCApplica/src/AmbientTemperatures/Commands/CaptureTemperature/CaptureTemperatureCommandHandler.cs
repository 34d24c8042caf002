/*
 * Records an ambient temperature reading for the current certificate stage, as a MediatR command
 * handler. It first loads the pending uncaptured-temperature marker. It then resolves the stage
 * and the rounding, updates or creates the stored temperature aggregate, flags the marker as
 * captured and saves the aggregate. Failures travel as Result values that carry an
 * IValidationState, so a failed step ends the chain and no later step runs.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.CaptureTemperature
{
	public sealed class CaptureTemperatureCommandHandler : IRequestHandler<CaptureTemperatureCommand, Result<Unit, IValidationState>>
	{
		readonly ICertificateReadModelRepository _certificatesRepository;
		readonly IAmbientTemperatureRepository _temperatureRepository;
		readonly ITypeMapper _mapper;

		public CaptureTemperatureCommandHandler(ICertificateReadModelRepository certificatesRepository, IAmbientTemperatureRepository temperatureRepository, ITypeMapper mapper)
		{
			_certificatesRepository = certificatesRepository ?? throw new ArgumentNullException(nameof(certificatesRepository));
			_temperatureRepository = temperatureRepository ?? throw new ArgumentNullException(nameof(temperatureRepository));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
		}

		public async Task<Result<Unit, IValidationState>> Handle(CaptureTemperatureCommand request, CancellationToken cancellationToken)
		{
			if (request is null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			var uncapturedTemperature = await _temperatureRepository.GetUncapturedTemperatureAsync(cancellationToken).ConfigureAwait(false);
			UncapturedAmbientTemperature uncaptured = uncapturedTemperature.GetValueOrDefault(null);

			// No marker means temperature capture was never configured. This is reported as a
			// validation error, not thrown as an exception.
			if(uncaptured is null)
			{
				return ValidationStateBuilder.Zero().AppendError<Unit>(TemperatureErrors.MissingTemperatureConfigurationFailed());
			}

			// An unconfirmed marker is not an error: the handler succeeds without reading or
			// writing any stored temperature.
			if(!uncaptured.Confirmed)
			{
				return ValidationStateBuilder.Pure();
			}

			var candidate = _mapper.Map<TemperatureDto, TemperatureCandidate>(request.Temperature);

			// Each Bind short-circuits on failure. A missing stage, an invalid stage value or a
			// failed rounding lookup stops the chain before any temperature is read or written.
			// AsUnit then drops the aggregate and keeps only success or the validation state.
			return await ValidationStateBuilder.AsUnit(_certificatesRepository.GetCurrentStage(cancellationToken)
				   .Bind(CertificateStage.Create)
				   .Bind(async stage => (await _temperatureRepository.GetTemperatureRoundingAsync(cancellationToken).ConfigureAwait(false)).Map(rounding => (stage, rounding)))
				   .Map(async x => (x.Item1, x.Item2, await _temperatureRepository.GetTemperatureAsync(cancellationToken).ConfigureAwait(false)))
				   .Bind(context => context.Item3.Match(temperature =>
				   {
					   temperature.CaptureTemperature(candidate, context.Item1);
					   return (Result<AmbientTemperature, IValidationState>)temperature;
				   }, () => AmbientTemperature.Create(new[] { candidate }, context.Item2, context.Item1)))
					.Check(temperature => uncaptured.SetAsCaptured())
					.Tap(temperature => _temperatureRepository.AddTemperatureAsync(temperature, cancellationToken)))
				.ConfigureAwait(false);
		}
	}
}
