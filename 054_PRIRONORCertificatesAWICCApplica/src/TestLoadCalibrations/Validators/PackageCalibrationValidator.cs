/*
 * Validates package calibration data through the generic DataValidator, typed on
 * PackageCalibrationValidationDto and PackageCalibrationSpecificationCandidate, and adds no logic
 * of its own.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Validators
{
    public class PackageCalibrationValidator
        : DataValidator<
            PackageCalibrationValidationDto,
            PackageCalibrationSpecificationCandidate>
    {
        /// <summary>
        /// Both factories go straight to the base constructor without a null check here.
        /// </summary>
        public PackageCalibrationValidator(
            ISpecificationFactory specificationFactory,
            ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
