/*
 * Checks the configuration candidate for a calibration run. The test name must not be empty, a
 * digital multimeter and its serial number must be given, and a generator interface tester must be
 * given. Every rule is evaluated and its errors are appended to one validation state, so the
 * caller gets all failures together instead of stopping at the first.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Candidates;
using System;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Specifications
{
    public class CoulometerBoardCalibrationLarsConfigSpecification : ISpecification<CoulometerBoardCalibrationLarsConfigCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(CoulometerBoardCalibrationLarsConfigCandidate candidate)
        {
            // A null candidate throws instead of becoming a validation error.
            if (candidate == null)
            {
                throw new ArgumentNullException(nameof(candidate));
            }

            // The ?. on DigitalMultimeter keeps a missing multimeter from throwing while the
            // serial number is read. The serial number rule then receives null, and the NotNull
            // rule reports the missing multimeter.
            return ValidationStateBuilder
                .Pure()
                .AppendErrors(
                    candidate.TestName
                        .AutoRequireArgument()
                        .NotNullOrEmpty("LarsConfigTestNameCannotBeEmpty")
                        .Errors)
                .AppendErrors(
                    candidate.DigitalMultimeter
                        .AutoRequireArgument()
                        .NotNull("DigitalMultimeterMustBeProvided")
                        .Errors)
                .AppendErrors(
                    candidate.DigitalMultimeter?.SerialNumber
                        .AutoRequireArgument()
                        .NotNullOrEmpty("DigitalMultimeterSerialNumberCannotBeEmpty")
                        .Errors)
                .AppendErrors(
                    candidate.GeneratorInterfaceTester
                        .AutoRequireArgument()
                        .NotNull("GeneratorInterfaceTesterMustBeProvided")
                        .Errors);
        }
    }
}
