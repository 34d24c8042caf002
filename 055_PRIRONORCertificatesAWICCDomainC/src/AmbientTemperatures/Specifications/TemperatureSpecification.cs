using System;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Specifications
{
    /// <summary>
    /// A temperature the technician enters: created by the rounding of the certificate's temperature (an unknown
    /// unit is refused).
    /// </summary>
    public class TemperatureSpecification : ISpecification<TemperatureCandidate>
    {
        private readonly IAmbientTemperatureRepository _temperatureRepository;

        public TemperatureSpecification(IAmbientTemperatureRepository temperatureRepository)
        {
            _temperatureRepository = temperatureRepository ?? throw new ArgumentNullException(nameof(temperatureRepository));
        }

        /// <inheritdoc />
        public Result<Unit, IValidationState> IsSatisfiedBy(TemperatureCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            return _temperatureRepository.GetTemperatureRoundingAsync(CancellationToken.None).GetAwaiter().GetResult()
                .Bind(rounding => TemperatureEssence.Create(candidate, rounding))
                .AsUnit();
        }
    }
}
