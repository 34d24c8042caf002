using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects
{
    /// <summary>
    /// One captured ambient temperature, rounded by the rule it was created with.
    /// </summary>
    public sealed class Temperature : TemperatureEssence
    {
        /// <summary>The units a temperature can be entered in.</summary>
        public static IReadOnlyCollection<TemperatureUnitOfMeasure> AvailableUnitsOfMeasure { get; } =
            TemperatureUnitOfMeasure.GetAll.ToArray();

        private Temperature()
        {
        }

        private Temperature(decimal degrees, TemperatureUnitOfMeasure unitOfMeasure, IRoundingRule rounding)
            : base(degrees, unitOfMeasure, rounding)
        {
        }

        public static new Result<Temperature, IValidationState> Create(TemperatureCandidate candidate, IRoundingRule rounding) =>
            TemperatureEssence.Create(candidate, rounding)
                .Map(x => new Temperature(x.Degrees, x.UnitOfMeasure, rounding));
    }
}
