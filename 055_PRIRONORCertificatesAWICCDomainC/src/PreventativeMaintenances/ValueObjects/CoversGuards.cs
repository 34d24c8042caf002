using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the covers and guards; an answer not given stays empty.
    /// </summary>
    public sealed class CoversGuards : ValueObject
    {
        private CoversGuards()
        {
        }

        public PreventativeMaintenanceAnswer SafetyGuards { get; private set; }
        public PreventativeMaintenanceAnswer MoveableGuards { get; private set; }
        public PreventativeMaintenanceAnswer GuardingMountingHardware { get; private set; }
        public PreventativeMaintenanceAnswer Interlocks { get; private set; }
        public PreventativeMaintenanceAnswer GasStruts { get; private set; }
        public string Comments { get; private set; }

        public static Result<CoversGuards, IValidationState> Create(CoversGuardsCandidate candidate)
        {
            candidate ??= new CoversGuardsCandidate();
            return Validate(candidate).Map(_ => new CoversGuards
            {
                SafetyGuards = PMAnswer.From(candidate.SafetyGuards, PreventativeMaintenanceAnswer.Create),
                MoveableGuards = PMAnswer.From(candidate.MoveableGuards, PreventativeMaintenanceAnswer.Create),
                GuardingMountingHardware = PMAnswer.From(candidate.GuardingMountingHardware, PreventativeMaintenanceAnswer.Create),
                Interlocks = PMAnswer.From(candidate.Interlocks, PreventativeMaintenanceAnswer.Create),
                GasStruts = PMAnswer.From(candidate.GasStruts, PreventativeMaintenanceAnswer.Create),
                Comments = candidate.Comments
            });
        }

        public static Result<Unit, IValidationState> Validate(CoversGuardsCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.SafetyGuards, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.MoveableGuards, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.GuardingMountingHardware, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Interlocks, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.GasStruts, PreventativeMaintenanceAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return SafetyGuards;
            yield return MoveableGuards;
            yield return GuardingMountingHardware;
            yield return Interlocks;
            yield return GasStruts;
            yield return Comments;
        }
    }
}
