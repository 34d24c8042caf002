using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the sensors and alarms; an answer not given stays empty.
    /// </summary>
    public sealed class SensorsAlarms : ValueObject
    {
        private SensorsAlarms()
        {
        }

        public PreventativeMaintenanceAnswer Sensors { get; private set; }
        public PreventativeMaintenanceAnswer Reflectors { get; private set; }
        public PreventativeMaintenanceAnswer SignalingDevice { get; private set; }
        public string Comments { get; private set; }

        public static Result<SensorsAlarms, IValidationState> Create(SensorsAlarmsCandidate candidate)
        {
            candidate ??= new SensorsAlarmsCandidate();
            return Validate(candidate).Map(_ => new SensorsAlarms
            {
                Sensors = PMAnswer.From(candidate.Sensors, PreventativeMaintenanceAnswer.Create),
                Reflectors = PMAnswer.From(candidate.Reflectors, PreventativeMaintenanceAnswer.Create),
                SignalingDevice = PMAnswer.From(candidate.SignalingDevice, PreventativeMaintenanceAnswer.Create),
                Comments = candidate.Comments
            });
        }

        public static Result<Unit, IValidationState> Validate(SensorsAlarmsCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.Sensors, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.Reflectors, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.SignalingDevice, PreventativeMaintenanceAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Sensors;
            yield return Reflectors;
            yield return SignalingDevice;
            yield return Comments;
        }
    }
}
