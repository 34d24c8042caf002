/*
 * Holds two checks over the electric current sets of a calibration. The data check only needs the
 * collection and each set in it to be non-null, so partly filled data passes. The calculations
 * check needs the sets in the exact order 000, 050, 100, 200, 300, 400 and ten values in each.
 * Both checks throw on a null candidate.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Candidates;
using System;
using System.Linq;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Specifications
{
    public class CoulometerBoardCalibrationMeasurementsSpecifications :
        ISpecification<CoulometerBoardCalibrationDataCandidate>,
        ISpecification<CoulometerBoardCalculationsCandidate>
    {
        /// <summary>
        /// The wrapped Pure(candidate) call runs the ?? throw first, so a null candidate throws
        /// before ElectricCurrentSets is read. The per-set rule runs only when the collection
        /// exists, because SelectMany over null would throw. Each null entry adds its own NotNull
        /// errors.
        /// </summary>
        public Result<Unit, IValidationState> IsSatisfiedBy(CoulometerBoardCalibrationDataCandidate candidate)
            => ValidationStateBuilder
                .Ignore(ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate))))
                .AppendErrors(
                    candidate.ElectricCurrentSets
                        .AutoRequireArgument()
                        .NotNull()
                        .Errors
                )
                .AppendErrorsIf(!(candidate.ElectricCurrentSets is null), _ =>
                    candidate.ElectricCurrentSets
                        .SelectMany(eletricCurrentSet =>
                            eletricCurrentSet
                            .AutoRequireArgument()
                            .NotNull()
                            .Errors
                        )
                );

        /// <summary>
        /// SequenceEqual makes the first rule depend on order and exact count. A missing, extra,
        /// duplicated or reordered set fails, e.g. 000, 100, 050, 200, 300, 400. The second rule
        /// fails if any set holds 9 or 11 values. The single AllElectricCurrentSetsRequired error
        /// is used for both failures.
        /// </summary>
        public Result<Unit, IValidationState> IsSatisfiedBy(CoulometerBoardCalculationsCandidate candidate)
            => ValidationStateBuilder
                .Ignore(ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate))))
                .AppendErrors(
                    candidate.ElectricCurrentSets
                        .AutoRequireArgument()
                        .NotNull()
                        .Must(e => e.Select(s => s.ElectricCurrent).SequenceEqual(new[] { 
                            ElectricCurrentSet.ElectricCurrent000, 
                            ElectricCurrentSet.ElectricCurrent050, 
                            ElectricCurrentSet.ElectricCurrent100, 
                            ElectricCurrentSet.ElectricCurrent200, 
                            ElectricCurrentSet.ElectricCurrent300, 
                            ElectricCurrentSet.ElectricCurrent400
                        }), CoulometerBoardCalibrationErrors.AllElectricCurrentSetsRequired())
                        .Must(e => e.All(s => s.Values.Count == 10), CoulometerBoardCalibrationErrors.AllElectricCurrentSetsRequired())
                        .Errors
                    );
    }
}
