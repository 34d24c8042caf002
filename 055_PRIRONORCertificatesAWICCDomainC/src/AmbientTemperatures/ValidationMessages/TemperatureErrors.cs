using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValidationMessages
{
    /// <summary>
    /// Messages of the ambient temperature; the codes are the screens' translation keys.
    /// </summary>
    public static class TemperatureErrors
    {
        private const string Temperature = "Temperature";

        /// <summary> When the temperature has to be confirmed (shown with every temperature). </summary>
        public static ValidationError TemperatureConfirmationRules() =>
            ValidationError.Create(Temperature, null, nameof(TemperatureConfirmationRules), null, ErrorSeverity.Info);

        public static ValidationError TemperatureConfirmationRequired() =>
            ValidationError.Create(Temperature, null, nameof(TemperatureConfirmationRequired), null, ErrorSeverity.Warning);

        /// <summary> No temperature was captured yet. </summary>
        public static ValidationError MissingTemperature() =>
            ValidationError.Create(Temperature, null, nameof(MissingTemperature), null, ErrorSeverity.Warning);

        /// <summary> The device's temperature settings (unit, range) are not there, so no temperature can be kept. </summary>
        public static ValidationError MissingTemperatureConfigurationFailed() =>
            ValidationError.Create(Temperature, null, nameof(MissingTemperatureConfigurationFailed), null, ErrorSeverity.Error);
    }
}
