/*
 * Checks a DSens LARS configuration candidate before use. The test name and serial number must be
 * non-empty, and both the digital multimeter and the resistor box must be set in the equipment.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using System;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Specifications
{
    public class DSensLarsConfigSpecification : ISpecification<DSensLarsConfigCandidate>
    {
        /// <summary>
        /// A null candidate throws rather than failing. Otherwise all four checks run and their
        /// errors are appended together, so every missing field is reported in one result.
        /// </summary>
        public Result<Unit, IValidationState> IsSatisfiedBy(DSensLarsConfigCandidate candidate) =>
            candidate == null ? throw new ArgumentNullException(nameof(candidate)) :
                ValidationStateBuilder.Pure()
                    .AppendErrors(candidate.TestName.AutoRequireArgument().NotNullOrEmpty().Errors)
                    .AppendErrors(candidate.SerialNumber.AutoRequireArgument().NotNullOrEmpty().Errors)
                    .AppendErrors(candidate.DigitalMultimeter.AutoRequireArgument().NotNull("DigitalMultimeterNotSetInEquipment").Errors)
                    .AppendErrors(candidate.ResistorBox.AutoRequireArgument().NotNull("ResistorBoxNotSetInEquipment").Errors);


    }
}
