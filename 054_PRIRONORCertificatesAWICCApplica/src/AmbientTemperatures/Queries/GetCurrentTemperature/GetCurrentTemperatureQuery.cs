/*
 * Answers a parameterless MediatR query with the ambient temperature that has not yet been
 * captured, combined with validation messages from the temperature captured for the certificate's
 * current stage. The handler first reads the current stage from the certificate read model,
 * validates it as a CertificateStage and looks up the captured temperature for that stage. Only
 * when that succeeds does it load the uncaptured temperature. A missing temperature at either step
 * is not a failure but a result with no DTO and a missing-temperature error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Common.ValueObjects;

using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValidationMessages;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetCurrentTemperature
{
    public sealed record GetCurrentTemperatureQuery : IRequest<Result<CurrentTemperatureResult, IValidationState>>;

    public class GetCurrentTemperatureQueryHandler : IRequestHandler<GetCurrentTemperatureQuery, Result<CurrentTemperatureResult, IValidationState>>
    {
        private readonly ICertificateReadModelRepository _certificatesRepository;
        private readonly IAmbientTemperatureRepository _temperatureRepository;
        private readonly ITypeMapper _mapper;

        public GetCurrentTemperatureQueryHandler(ICertificateReadModelRepository certificatesRepository, IAmbientTemperatureRepository temperatureRepository, ITypeMapper mapper)
        {
            _certificatesRepository = certificatesRepository ?? throw new ArgumentNullException(nameof(certificatesRepository));
            _temperatureRepository = temperatureRepository ?? throw new ArgumentNullException(nameof(temperatureRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<Result<CurrentTemperatureResult, IValidationState>> Handle(GetCurrentTemperatureQuery request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // A failed stage lookup or stage validation short-circuits here, so the uncaptured
            // temperature is not loaded and that failure is returned as is.
            return await GetCapturedTemperature()
                .Map(async captured => (await GetUncapturedTemperature().ConfigureAwait(false), captured))
                .Map(t =>
                {
                    CurrentTemperatureResult result = null;

                    // The returned value is always built from the uncaptured result, and the
                    // captured result only lends its Messages when it has a DTO. For example, if
                    // both are present you get the uncaptured DTO with the captured messages, and
                    // if the captured one is missing the uncaptured messages stay.
                    if (t.Item1.Dto.HasNoValue) result = t.Item1;
                    else if (t.Item2.Dto.HasValue) result = t.Item1 with { Messages = t.Item2.Messages };
                    else result = t.Item1;

                    return result;
                })
                .ConfigureAwait(false);

            // Bind turns a failed stage validation into the query's failure. No temperature list,
            // or no captured temperature for the stage, both become MissingTemperature inside a
            // success.
            async Task<Result<CurrentTemperatureResult, IValidationState>> GetCapturedTemperature()
            {
                return await (await _certificatesRepository.GetCurrentStage(cancellationToken).ConfigureAwait(false))
                    .Bind(stage => CertificateStage.Create(stage)
                        .Map(async certificateStage => (certificateStage, await _temperatureRepository.GetTemperatureAsync(cancellationToken).ConfigureAwait(false))))
                    .Map(context => context.Item2
                        .Match(temperatures => temperatures
                                .GetCurrentCapturedTemperature(context.Item1)
                                .Match(captured => captured.ToTemperatureResult(_mapper), () => MissingTemperature()),
                            () => MissingTemperature()))
                    .ConfigureAwait(false);
            }

            async Task<CurrentTemperatureResult> GetUncapturedTemperature()
            {
                var uncaptured = await _temperatureRepository.GetUncapturedTemperatureAsync(cancellationToken).ConfigureAwait(false);

                return uncaptured
                    .Match(temperature => temperature.ToTemperatureResult(_mapper), () => MissingTemperature());
            }

            // It is static, so it captures no state, and each call builds a new result with no DTO
            // and an empty error collection with the missing-temperature error added.
            static CurrentTemperatureResult MissingTemperature()
            {
                return new CurrentTemperatureResult(Maybe.None, ValidationErrorCollection.Empty.WithError(TemperatureErrors.MissingTemperature()));
            }
        }
    }
}
