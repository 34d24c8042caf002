/*
 * Wraps one junction box type string, copied from a JunctionBoxCandidate only after Validate
 * reports no errors; equality rests on that single field.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using MediatR;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ValueObjects
{
    public class JunctionBox : ValueObject
    {
        public string JunctionBoxType { get; init; }

        private JunctionBox()
        {
        }

        private JunctionBox(JunctionBoxCandidate junctionBoxCandidate)
        {
            JunctionBoxType = junctionBoxCandidate.Type;
        }

        /// <summary>
        /// Map builds the instance only on success; on failure the validation state passes through
        /// unchanged.
        /// </summary>
        internal static Result<JunctionBox, IValidationState> Create(JunctionBoxCandidate junctionBoxCandidate) =>
            Validate(junctionBoxCandidate)
                .Map(() => new JunctionBox(junctionBoxCandidate));

        /// <summary>
        /// The null check sits inside the Pure call, so it throws before Type is read. The type
        /// must be non-empty and at most 255 characters, and AsUnit drops the candidate payload so
        /// the result carries only success or errors.
        /// </summary>
        internal static Result<Unit, IValidationState> Validate(JunctionBoxCandidate junctionBoxCandidate) =>
            Pure(junctionBoxCandidate ?? throw new ArgumentNullException(nameof(junctionBoxCandidate)))
                .AppendErrors(junctionBoxCandidate.Type.RequireArgument(nameof(JunctionBoxType), false)
                    .NotNullOrEmpty()
                    .NotLongerThan(255)
                    .Errors)
                .AsUnit();

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return JunctionBoxType;
        }
    }
}
