using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates
{
    /// <summary>
    /// The MID options of the certificate: conformity data, verifications and software. Once a
    /// dynamic repeatability test is done the tare value is in use and can no longer change.
    /// </summary>
    public class MIDOptions : AggregateRoot
    {
        public MIDOptionsConformity Conformity { get; private set; }
        public MidOptionsVerifications Verifications { get; private set; }
        public MIDOptionsSoftware Software { get; private set; }

        private MIDOptions() { }

        /// <summary>
        /// A tare value above the device's maximum capacity is refused, and so is a verification
        /// answer that is not a known result.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(MIDOptionsCandidate candidate, decimal maxCapacity, string massUnit) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .AppendErrorIf(candidate.Conformity?.TareValue > maxCapacity,
                    MIDOptionisValidationErrors.ValueGreaterThenMaxDeviceCapacityError(maxCapacity, massUnit))
                .Check(_ => MidOptionsVerifications.Create(candidate.Verifications))
                .AsUnit();

        public static Result<MIDOptions, IValidationState> Create(MIDOptionsCandidate candidate, decimal maxCapacity, string massUnit) =>
            Validate(candidate, maxCapacity, massUnit)
                .Bind(() => MidOptionsVerifications.Create(candidate.Verifications))
                .Map(verifications => new MIDOptions
                {
                    Conformity = MIDOptionsConformity.Create(candidate.Conformity, false),
                    Verifications = verifications,
                    Software = MIDOptionsSoftware.Create(candidate.Software)
                });

        /// <summary>
        /// Takes the candidate's values; a tare value in use keeps its flag and may not change.
        /// </summary>
        public Result<Unit, IValidationState> Update(MIDOptionsCandidate candidate, decimal maxCapacity, string massUnit) =>
            Validate(candidate, maxCapacity, massUnit)
                .AppendErrorIf(Conformity?.TareValueInUse == true && candidate.Conformity?.TareValue != Conformity.TareValue,
                    MIDOptionisValidationErrors.TareValueInUseError)
                .Bind(() => MidOptionsVerifications.Create(candidate.Verifications))
                .Tap(verifications =>
                {
                    Conformity = MIDOptionsConformity.Create(candidate.Conformity, Conformity?.TareValueInUse == true);
                    Verifications = verifications;
                    Software = MIDOptionsSoftware.Create(candidate.Software);
                })
                .AsUnit();

        /// <summary>A dynamic repeatability test was weighed with the tare value.</summary>
        public Result<Unit, IValidationState> SetTareValueInUse() =>
            ValidationStateBuilder.Pure()
                .Tap(_ => Conformity = (Conformity ?? MIDOptionsConformity.Create(null, false)).InUse());
    }
}
