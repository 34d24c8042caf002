using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the support frame; an answer not given stays empty.
    /// </summary>
    public sealed class SupportFrame : ValueObject
    {
        private SupportFrame()
        {
        }

        public PreventativeMaintenanceAnswer SupportFrameClean { get; private set; }
        public PreventativeMaintenanceAnswer FixedFeet { get; private set; }
        public PreventativeMaintenanceAnswer Casters { get; private set; }
        public string Comments { get; private set; }

        public static Result<SupportFrame, IValidationState> Create(SupportFrameCandidate candidate)
        {
            candidate ??= new SupportFrameCandidate();
            return Validate(candidate).Map(_ => new SupportFrame
            {
                SupportFrameClean = PMAnswer.From(candidate.SupportFrameClean, PreventativeMaintenanceAnswer.Create),
                FixedFeet = PMAnswer.From(candidate.FixedFeet, PreventativeMaintenanceAnswer.Create),
                Casters = PMAnswer.From(candidate.Casters, PreventativeMaintenanceAnswer.Create),
                Comments = candidate.Comments
            });
        }

        public static Result<Unit, IValidationState> Validate(SupportFrameCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.SupportFrameClean, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.FixedFeet, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Casters, PreventativeMaintenanceAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return SupportFrameClean;
            yield return FixedFeet;
            yield return Casters;
            yield return Comments;
        }
    }
}
