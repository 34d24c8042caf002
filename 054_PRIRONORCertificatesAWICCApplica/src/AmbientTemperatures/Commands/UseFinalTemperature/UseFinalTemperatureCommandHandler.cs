/*
 * Handles a command that supplies a final ambient temperature. It reads the certificate's current
 * stage and the stored uncaptured temperature. It then either records a new uncaptured temperature
 * built from the command or keeps the stored one, and maps the outcome to a current-temperature
 * result. Validation failures travel as validation states through a result chain.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Common.ValueObjects;

using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetCurrentTemperature;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValidationMessages;
using PRIRONOR.TypeMapping;

using Task = System.Threading.Tasks.Task;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.UseFinalTemperature
{
    public sealed class UseFinalTemperatureCommandHandler : IRequestHandler<UseFinalTemperatureCommand, Result<CurrentTemperatureResult, IValidationState>>
    {
        private readonly ICertificateRepository _certificate;

        private readonly IAmbientTemperatureRepository _temperature;

        private readonly ITypeMapper _mapper;

        public UseFinalTemperatureCommandHandler
        (
            ICertificateRepository certificate,
            IAmbientTemperatureRepository temperature,
            ITypeMapper mapper
        )
        {
            // Each dependency is required, so a null one fails construction at once rather than on
            // first use in Handle.
            _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            _temperature = temperature ?? throw new ArgumentNullException(nameof(temperature));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<CurrentTemperatureResult, IValidationState>> Handle(UseFinalTemperatureCommand request, CancellationToken cancellationToken)
        {
            // A null request throws synchronously instead of yielding a validation state.
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // The tuple carries the current stage (Item1), the stored uncaptured temperature
            // (Item2) and the optional ambient temperature (Item3). If Item2 is missing, the chain
            // ends with a missing-configuration error. Only when Item3 exists and already holds a
            // captured value for the current stage does the chain build a new uncaptured
            // temperature from the request, reusing Item2's rounding, and pass it to the
            // repository. Otherwise Item2 is returned unchanged, so with no captured value for the
            // stage the request's temperature is ignored.
            return _certificate.GetAsync(cancellationToken)
                .Map(async certificate => (certificate.Stages.Current, await _temperature.GetUncapturedTemperatureAsync(cancellationToken).ConfigureAwait(false)))
                .Ensure(x => x.Item2.HasValue, x => ValidationStateBuilder.Zero<CurrentTemperatureResult>()
                    .AppendError(TemperatureErrors.MissingTemperatureConfigurationFailed()).Error)
                .Map(async x => (x.Item1, x.Item2, await _temperature.GetTemperatureAsync(cancellationToken).ConfigureAwait(false)))
                .Bind(items => items.Item3.Match(
                        temperature => temperature.GetCurrentCapturedTemperature(items.Item1).HasNoValue is false
                                ? UncapturedAmbientTemperature.Create(
                                        _mapper.Map<Dtos.TemperatureDto, TemperatureCandidate>(request.Temperature),
                                        items.Item2.Value.Rounding
                                    ).Tap(x => _temperature.AddUncapturedTemperatureAsync(x, cancellationToken))
                                : Task.FromResult(ValidationStateBuilder.Pure<UncapturedAmbientTemperature>(
                                         items.Item2.Value)),
                        () => Task.FromResult(ValidationStateBuilder.Pure<UncapturedAmbientTemperature>(
                                                          items.Item2.Value)))
                ).Map(temperature => temperature.ToTemperatureResult(_mapper));
        }
    }
}
