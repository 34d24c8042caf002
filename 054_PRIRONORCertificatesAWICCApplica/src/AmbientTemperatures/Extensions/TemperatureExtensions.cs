/*
 * Converts domain temperatures into CurrentTemperatureResult values, mapping the temperature to a
 * TemperatureDto and attaching validation messages. The uncaptured overload reuses the essence
 * overload and adds a confirmation-required message while the temperature is unconfirmed.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetCurrentTemperature;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValidationMessages;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Extensions;
internal static class TemperatureExtensions
{
   /// <summary>
   /// Every result starts with the confirmation-rules message, even for confirmed temperatures.
   /// </summary>
   public static CurrentTemperatureResult ToTemperatureResult(this TemperatureEssence temperature, ITypeMapper mapper)
        => new(mapper.Map<TemperatureEssence, TemperatureDto>(temperature), ValidationErrorCollection.Empty.WithError(TemperatureErrors.TemperatureConfirmationRules()));

   public static CurrentTemperatureResult ToTemperatureResult(this UncapturedAmbientTemperature temperature, ITypeMapper mapper)
   {
      var result = ToTemperatureResult(temperature.CurrentTemperature, mapper);
      // The with expression copies the record with an extended message set, so a confirmed
      // temperature keeps only the rules message.
      return temperature.Confirmed ? result : result with { Messages = result.Messages.WithErrors(TemperatureErrors.TemperatureConfirmationRequired()) };
   }
}
