using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities
{
    /// <summary>
    /// The temperature the technician works with before it is captured into the certificate's
    /// ambient temperatures: a default in the device's unit until the technician sets (confirms)
    /// one; capturing it marks it captured.
    /// </summary>
    public sealed class UncapturedAmbientTemperature : DomainEntity<Guid>
    {
        private UncapturedAmbientTemperature()
        {
        }

        private UncapturedAmbientTemperature(TemperatureEssence temperature, IRoundingRule rounding, bool confirmed)
        {
            Id = Guid.NewGuid();
            CurrentTemperature = temperature;
            Rounding = rounding;
            Confirmed = confirmed;
        }

        public TemperatureEssence CurrentTemperature { get; private set; }

        public IRoundingRule Rounding { get; private set; }

        public bool Confirmed { get; private set; }

        public bool Captured { get; private set; }

        /// <summary>The default temperature in the given unit, not yet confirmed.</summary>
        public static UncapturedAmbientTemperature Create(TemperatureUnitOfMeasure unitOfMeasure, IRoundingRule rounding)
        {
            if (rounding == null) throw new ArgumentNullException(nameof(rounding));

            return new UncapturedAmbientTemperature(TemperatureEssence.Create(unitOfMeasure, rounding), rounding, false);
        }

        /// <summary>A temperature the technician entered, confirmed.</summary>
        public static Result<UncapturedAmbientTemperature, IValidationState> Create(TemperatureCandidate candidate, IRoundingRule rounding) =>
            TemperatureEssence.Create(candidate, rounding)
                .Map(temperature => new UncapturedAmbientTemperature(temperature, rounding, true));

        public Result<Unit, IValidationState> SetTemperature(TemperatureCandidate candidate) =>
            CurrentTemperature.With(candidate)
                .Tap(temperature =>
                {
                    CurrentTemperature = temperature;
                    Confirmed = true;
                })
                .AsUnit();

        public Result<Unit, IValidationState> SetAsCaptured()
        {
            Captured = true;
            return ValidationStateBuilder.Pure();
        }
    }
}
