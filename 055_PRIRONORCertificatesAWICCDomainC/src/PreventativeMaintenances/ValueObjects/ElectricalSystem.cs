using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the electrical system; an answer not given stays empty.
    /// </summary>
    public sealed class ElectricalSystem : ValueObject
    {
        private ElectricalSystem()
        {
        }

        public PreventativeMaintenanceAnswer ElectricalCabinet { get; private set; }
        public PreventativeMaintenanceAnswer TerminalHMI { get; private set; }
        public PreventativeMaintenanceAnswer ElectricalComponents { get; private set; }
        public PreventativeMaintenanceAnswer Earthing { get; private set; }
        public PreventativeMaintenanceAnswer Labels { get; private set; }
        public PreventativeMaintenanceAnswer Cables { get; private set; }
        public PreventativeMaintenanceAnswer AirConditioner { get; private set; }
        public string Comments { get; private set; }

        public static Result<ElectricalSystem, IValidationState> Create(ElectricalSystemCandidate candidate)
        {
            candidate ??= new ElectricalSystemCandidate();
            return Validate(candidate).Map(_ => new ElectricalSystem
            {
                ElectricalCabinet = PMAnswer.From(candidate.ElectricalCabinet, PreventativeMaintenanceAnswer.Create),
                TerminalHMI = PMAnswer.From(candidate.TerminalHMI, PreventativeMaintenanceAnswer.Create),
                ElectricalComponents = PMAnswer.From(candidate.ElectricalComponents, PreventativeMaintenanceAnswer.Create),
                Earthing = PMAnswer.From(candidate.Earthing, PreventativeMaintenanceAnswer.Create),
                Labels = PMAnswer.From(candidate.Labels, PreventativeMaintenanceAnswer.Create),
                Cables = PMAnswer.From(candidate.Cables, PreventativeMaintenanceAnswer.Create),
                AirConditioner = PMAnswer.From(candidate.AirConditioner, PreventativeMaintenanceAnswer.Create),
                Comments = candidate.Comments
            });
        }

        public static Result<Unit, IValidationState> Validate(ElectricalSystemCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.ElectricalCabinet, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.TerminalHMI, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.ElectricalComponents, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Earthing, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Labels, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Cables, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.AirConditioner, PreventativeMaintenanceAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return ElectricalCabinet;
            yield return TerminalHMI;
            yield return ElectricalComponents;
            yield return Earthing;
            yield return Labels;
            yield return Cables;
            yield return AirConditioner;
            yield return Comments;
        }
    }
}
