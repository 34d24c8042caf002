/*
 * Handles a data-free MediatR command that records an uncaptured ambient temperature. It reads the
 * device read model, takes the unit-of-measure string from its temperature range, and validates
 * that string into a TemperatureUnitOfMeasure. It then builds an UncapturedAmbientTemperature with
 * a one-decimal rounding rule, saves it through the temperature repository, and maps it to a
 * CurrentTemperatureResult. A failure from the read model or the unit validation short-circuits
 * the Result chain, so nothing is saved and the validation state is returned.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetCurrentTemperature;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding;
using PRIRONOR.TypeMapping;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.UseUncapturedTemperature;

/// <summary>
/// Has no members, because the handler takes the unit from stored device data rather than from the
/// caller.
/// </summary>
public sealed record UseUncapturedTemperatureCommand : IRequest<Result<CurrentTemperatureResult, IValidationState>>;

public sealed class UseUncapturedTemperatureCommandHandler(IAmbientTemperatureRepository temperatureRepository, ITypeMapper mapper, ICertificateReadModelRepository certificateRepository) 
   : IRequestHandler<UseUncapturedTemperatureCommand, Result<CurrentTemperatureResult, IValidationState>>
{
   private readonly IAmbientTemperatureRepository _temperatureRepository = temperatureRepository
      ?? throw new ArgumentNullException(nameof(temperatureRepository));

   private readonly ITypeMapper _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
   private readonly ICertificateReadModelRepository _certificateRepository = certificateRepository
      ?? throw new ArgumentNullException(nameof(certificateRepository));

   public async Task<Result<CurrentTemperatureResult, IValidationState>> Handle(UseUncapturedTemperatureCommand request, CancellationToken cancellationToken)
   {
      if (request is null)
      {
         throw new ArgumentNullException(nameof(request));
      }

      // Tap awaits the save before the final Map runs, so a result is returned only after the
      // temperature was added; unit-creation failures skip both the save and the mapping.
      return await _certificateRepository.GetDeviceReadModel(cancellationToken)
                                                         .Map(model => model.TemperatureRange.TemperatureUnitOfMeasure)
                                                         .Bind(uom => TemperatureUnitOfMeasure.Create(uom))
                                                         .Map(uom => UncapturedAmbientTemperature.Create(uom, new DecimalsPointOneRoundingRule()))
                                                         .Tap(temperature => _temperatureRepository.AddUncapturedTemperatureAsync(temperature, cancellationToken))
                                                         .Map(temperature => temperature.ToTemperatureResult(_mapper)).ConfigureAwait(false);
   }
}
