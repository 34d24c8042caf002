using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the equipment safety inspection; an answer not given stays empty.
    /// </summary>
    public sealed class EquipmentSafety : ValueObject
    {
        private EquipmentSafety()
        {
        }

        public PreventativeMaintenanceAnswer SafetyInspection { get; private set; }

        public static Result<EquipmentSafety, IValidationState> Create(EquipmentSafetyCandidate candidate)
        {
            candidate ??= new EquipmentSafetyCandidate();
            return Validate(candidate).Map(_ => new EquipmentSafety
            {
                SafetyInspection = PMAnswer.From(candidate.SafetyInspection, PreventativeMaintenanceAnswer.Create)
            });
        }

        public static Result<Unit, IValidationState> Validate(EquipmentSafetyCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.SafetyInspection, PreventativeMaintenanceAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return SafetyInspection;
        }
    }
}
