using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the product handling; an answer not given stays empty.
    /// </summary>
    public sealed class ProductHandling : ValueObject
    {
        private ProductHandling()
        {
        }

        public PreventativeMaintenanceAnswer ToothBelt { get; private set; }
        public PreventativeMaintenanceAnswer Motor { get; private set; }
        public PreventativeMaintenanceAnswer Sprockets { get; private set; }
        public PreventativeMaintenanceAnswer Bearings { get; private set; }
        public PreventativeMaintenanceAnswer Rollers { get; private set; }
        public PreventativeMaintenanceAnswer ConveyorBelts { get; private set; }
        public PreventativeMaintenanceAnswer GlidingPlate { get; private set; }
        public PreventativeMaintenanceAnswer TransferPlates { get; private set; }
        public PreventativeMaintenanceAnswer GuideRails { get; private set; }
        public PreventativeMaintenanceAnswer Encoder { get; private set; }
        public PreventativeMaintenanceAnswer InfeedTransition { get; private set; }
        public PreventativeMaintenanceAnswer OutfeedTransition { get; private set; }
        public string Comments { get; private set; }

        public static Result<ProductHandling, IValidationState> Create(ProductHandlingCandidate candidate)
        {
            candidate ??= new ProductHandlingCandidate();
            return Validate(candidate).Map(_ => new ProductHandling
            {
                ToothBelt = PMAnswer.From(candidate.ToothBelt, PreventativeMaintenanceAnswer.Create),
                Motor = PMAnswer.From(candidate.Motor, PreventativeMaintenanceAnswer.Create),
                Sprockets = PMAnswer.From(candidate.Sprockets, PreventativeMaintenanceAnswer.Create),
                Bearings = PMAnswer.From(candidate.Bearings, PreventativeMaintenanceAnswer.Create),
                Rollers = PMAnswer.From(candidate.Rollers, PreventativeMaintenanceAnswer.Create),
                ConveyorBelts = PMAnswer.From(candidate.ConveyorBelts, PreventativeMaintenanceAnswer.Create),
                GlidingPlate = PMAnswer.From(candidate.GlidingPlate, PreventativeMaintenanceAnswer.Create),
                TransferPlates = PMAnswer.From(candidate.TransferPlates, PreventativeMaintenanceAnswer.Create),
                GuideRails = PMAnswer.From(candidate.GuideRails, PreventativeMaintenanceAnswer.Create),
                Encoder = PMAnswer.From(candidate.Encoder, PreventativeMaintenanceAnswer.Create),
                InfeedTransition = PMAnswer.From(candidate.InfeedTransition, PreventativeMaintenanceAnswer.Create),
                OutfeedTransition = PMAnswer.From(candidate.OutfeedTransition, PreventativeMaintenanceAnswer.Create),
                Comments = candidate.Comments
            });
        }

        public static Result<Unit, IValidationState> Validate(ProductHandlingCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.ToothBelt, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Motor, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Sprockets, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Bearings, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Rollers, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.ConveyorBelts, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.GlidingPlate, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.TransferPlates, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.GuideRails, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Encoder, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.InfeedTransition, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.OutfeedTransition, PreventativeMaintenanceAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return ToothBelt;
            yield return Motor;
            yield return Sprockets;
            yield return Bearings;
            yield return Rollers;
            yield return ConveyorBelts;
            yield return GlidingPlate;
            yield return TransferPlates;
            yield return GuideRails;
            yield return Encoder;
            yield return InfeedTransition;
            yield return OutfeedTransition;
            yield return Comments;
        }
    }
}
