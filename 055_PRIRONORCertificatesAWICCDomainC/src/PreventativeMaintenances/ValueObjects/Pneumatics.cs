using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the pneumatics; an answer not given stays empty.
    /// </summary>
    public sealed class Pneumatics : ValueObject
    {
        private Pneumatics()
        {
        }

        public PreventativeMaintenanceAnswer AirSupplySystem { get; private set; }
        public PreventativeMaintenanceAnswer MaintenanceUnit { get; private set; }
        public PreventativeMaintenanceAnswer HosesConnectors { get; private set; }
        public PreventativeMaintenanceAnswer PressureMonitoring { get; private set; }
        public string Comments { get; private set; }

        public static Result<Pneumatics, IValidationState> Create(PneumaticsCandidate candidate)
        {
            candidate ??= new PneumaticsCandidate();
            return Validate(candidate).Map(_ => new Pneumatics
            {
                AirSupplySystem = PMAnswer.From(candidate.AirSupplySystem, PreventativeMaintenanceAnswer.Create),
                MaintenanceUnit = PMAnswer.From(candidate.MaintenanceUnit, PreventativeMaintenanceAnswer.Create),
                HosesConnectors = PMAnswer.From(candidate.HosesConnectors, PreventativeMaintenanceAnswer.Create),
                PressureMonitoring = PMAnswer.From(candidate.PressureMonitoring, PreventativeMaintenanceAnswer.Create),
                Comments = candidate.Comments
            });
        }

        public static Result<Unit, IValidationState> Validate(PneumaticsCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.AirSupplySystem, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.MaintenanceUnit, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.HosesConnectors, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.PressureMonitoring, PreventativeMaintenanceAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return AirSupplySystem;
            yield return MaintenanceUnit;
            yield return HosesConnectors;
            yield return PressureMonitoring;
            yield return Comments;
        }
    }
}
