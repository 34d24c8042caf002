/*
 * Applies a requested ambient temperature to the stored temperature that has not yet been
 * captured. It returns either the updated current temperature or a validation state carrying
 * errors. Handle loads the uncaptured temperature, lets the entity validate the new value, and
 * dispatches the entity's domain events only after that change succeeds.
 */
using NorreRo.Common.Domain.Extensions;
using CSharpFunctionalExtensions;
using Castle.Core.Internal;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetCurrentTemperature;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValidationMessages;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;
using static CSharpFunctionalExtensions.ResultExtensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.SetTemperature
{
    public sealed class SetTemperatureCommandHandler 
        : IRequestHandler<SetTemperatureCommand, Result<CurrentTemperatureResult, IValidationState>>
    {
        private readonly IAmbientTemperatureRepository _temperatureRepository;
        private readonly ITypeMapper _mapper;
        private readonly IDomainEventDispatcher _eventDispatcher;

        public SetTemperatureCommandHandler(
            IAmbientTemperatureRepository temperatureRepository,
            ITypeMapper mapper,
            IDomainEventDispatcher domainEventDispatcher)
        {
            // Each dependency is checked at construction, so a missing registration fails here
            // rather than on the first request.
            _temperatureRepository = temperatureRepository ?? throw new ArgumentNullException(nameof(temperatureRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _eventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public async Task<Result<CurrentTemperatureResult, IValidationState>> Handle(SetTemperatureCommand request, CancellationToken cancellationToken)
        {
            // A null command is a caller error and throws instead of becoming a validation result.
            if (request == null) throw new ArgumentNullException(nameof(request));

            // When an uncaptured temperature exists, the request's DTO is mapped to a candidate
            // and passed to SetTemperature. Its domain events are dispatched and the result is
            // built with the mapper only when that call succeeds. When none exists, the result is
            // a validation state holding the missing-configuration error.
            return (await _temperatureRepository.GetUncapturedTemperatureAsync(cancellationToken).ConfigureAwait(false))
                .Match(
                    t => ValidationStateBuilder.Map(
                        t.SetTemperature(_mapper.Map<TemperatureDto, TemperatureCandidate>(request.Temperature))
                            .Tap(_ => t.DomainEvents.ForEach(ev => _eventDispatcher.Dispatch(ev))),
                        () => t.ToTemperatureResult(_mapper)),
                    () => ValidationStateBuilder.Zero<CurrentTemperatureResult>()
                        .AppendError(TemperatureErrors.MissingTemperatureConfigurationFailed()));
        }
    }
}
