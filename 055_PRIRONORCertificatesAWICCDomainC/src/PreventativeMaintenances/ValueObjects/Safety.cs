using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the safety devices; an answer not given stays empty.
    /// </summary>
    public sealed class Safety : ValueObject
    {
        private Safety()
        {
        }

        public PreventativeMaintenanceAnswer EmergencyStop { get; private set; }
        public PreventativeMaintenanceAnswer Controls { get; private set; }
        public PreventativeMaintenanceAnswer Interlocks { get; private set; }
        public string Comments { get; private set; }

        public static Result<Safety, IValidationState> Create(SafetyCandidate candidate)
        {
            candidate ??= new SafetyCandidate();
            return Validate(candidate).Map(_ => new Safety
            {
                EmergencyStop = PMAnswer.From(candidate.EmergencyStop, PreventativeMaintenanceAnswer.Create),
                Controls = PMAnswer.From(candidate.Controls, PreventativeMaintenanceAnswer.Create),
                Interlocks = PMAnswer.From(candidate.Interlocks, PreventativeMaintenanceAnswer.Create),
                Comments = candidate.Comments
            });
        }

        public static Result<Unit, IValidationState> Validate(SafetyCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.EmergencyStop, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Controls, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Interlocks, PreventativeMaintenanceAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return EmergencyStop;
            yield return Controls;
            yield return Interlocks;
            yield return Comments;
        }
    }
}
