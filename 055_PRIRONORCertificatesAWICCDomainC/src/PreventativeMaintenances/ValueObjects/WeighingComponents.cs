using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the weighing components; an answer not given stays empty.
    /// </summary>
    public sealed class WeighingComponents : ValueObject
    {
        private WeighingComponents()
        {
        }

        public PreventativeMaintenanceAnswer WeighingConveyor { get; private set; }
        public PreventativeMaintenanceAnswer Loadcell { get; private set; }
        public string Comments { get; private set; }

        public static Result<WeighingComponents, IValidationState> Create(WeighingComponentsCandidate candidate)
        {
            candidate ??= new WeighingComponentsCandidate();
            return Validate(candidate).Map(_ => new WeighingComponents
            {
                WeighingConveyor = PMAnswer.From(candidate.WeighingConveyor, PreventativeMaintenanceAnswer.Create),
                Loadcell = PMAnswer.From(candidate.Loadcell, PreventativeMaintenanceAnswer.Create),
                Comments = candidate.Comments
            });
        }

        public static Result<Unit, IValidationState> Validate(WeighingComponentsCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.WeighingConveyor, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Loadcell, PreventativeMaintenanceAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return WeighingConveyor;
            yield return Loadcell;
            yield return Comments;
        }
    }
}
