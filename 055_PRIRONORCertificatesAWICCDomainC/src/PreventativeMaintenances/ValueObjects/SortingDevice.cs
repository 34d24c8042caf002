using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the sorting device; an answer not given stays empty.
    /// </summary>
    public sealed class SortingDevice : ValueObject
    {
        private SortingDevice()
        {
        }

        public PreventativeMaintenanceAnswer RejectDevice { get; private set; }
        public PreventativeMaintenanceAnswer RejectBin { get; private set; }
        public string Comments { get; private set; }

        public static Result<SortingDevice, IValidationState> Create(SortingDeviceCandidate candidate)
        {
            candidate ??= new SortingDeviceCandidate();
            return Validate(candidate).Map(_ => new SortingDevice
            {
                RejectDevice = PMAnswer.From(candidate.RejectDevice, PreventativeMaintenanceAnswer.Create),
                RejectBin = PMAnswer.From(candidate.RejectBin, PreventativeMaintenanceAnswer.Create),
                Comments = candidate.Comments
            });
        }

        public static Result<Unit, IValidationState> Validate(SortingDeviceCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.RejectDevice, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.RejectBin, PreventativeMaintenanceAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return RejectDevice;
            yield return RejectBin;
            yield return Comments;
        }
    }
}
