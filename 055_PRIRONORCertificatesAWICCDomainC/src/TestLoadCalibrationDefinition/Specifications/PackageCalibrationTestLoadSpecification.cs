/*
 * Checks a package calibration candidate against the weight sets held as test equipment. The
 * weight sets are fetched from the repository, and the candidate's rounded test load is checked
 * against them and against the weights the candidate uses. The same rounded load is also checked
 * against the suggested test load. Both results are merged into one validation state with no
 * payload, and the call waits for the asynchronous fetch before returning.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Specifications;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Specifications
{
    /// <summary>
    /// Awicc we must ensure that there is at least one available weigh set that equals the RoundedValue value required
    /// </summary>
    public sealed class PackageCalibrationTestLoadSpecification
         : ISpecification<PackageCalibrationSpecificationCandidate>
    {
        /// <summary>
        /// Supplies the weight sets that the test load value check compares against.
        /// </summary>
        private readonly ITestEquipmentRepository _testEquipmentRepository;
        /// <summary>
        /// Handed unchanged to the test load value check, together with the candidate's unit of
        /// measure.
        /// </summary>
        private readonly IWeightUnitConversion _weightUnitConversion;
        private readonly INAWIControlInstrumentSetupRepository _nawiRepository;


        /// <summary>
        /// Each dependency kept as a field is checked for null here, so IsSatisfiedBy can use the
        /// fields without further checks.
        /// </summary>
        public PackageCalibrationTestLoadSpecification(IWeightUnitConversion weightUnitConversion,
                                              ITestEquipmentRepository testEquipmentRepository,
                                              INAWIControlInstrumentSetupRepository nawiRepository,
                                              IMethodSelectionReadModelRepository methodSelectionReadModelRepository
            )
        {
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
            _testEquipmentRepository = testEquipmentRepository ?? throw new ArgumentNullException(nameof(testEquipmentRepository));
            _nawiRepository = nawiRepository ?? throw new ArgumentNullException(nameof(nawiRepository));
        }
        /// <summary>
        /// Returns success with Unit when the fetch and both checks pass; otherwise the failure
        /// carries the validation state. A null candidate throws instead of producing a validation
        /// failure.
        /// </summary>
        public Result<MediatR.Unit, IValidationState> IsSatisfiedBy(PackageCalibrationSpecificationCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            // Both check results are built as arguments before Combine runs, so the reference
            // weights check is evaluated even when the test load value check fails. Check keeps
            // the equipment result and replaces it only with a failure. GetAwaiter().GetResult()
            // waits on the calling thread until the fetch and checks finish.
            return ValidationStateBuilder.AsUnit(_testEquipmentRepository.GetWeightSetsEquipmentAsync()
                .Check(equipment => ValidationStateBuilder.Combine(

                     //1) test load value spec
                     TestLoadValueSpecification.IsSatisfiedBy(candidate.TestLoad.RoundedValue,
                                                              candidate.UnitOfMeasure,
                                                              equipment,
                                                              candidate.UsedWeights,
                                                              _weightUnitConversion),

                     TestLoadCalibration.ValidateReferenceWeightsValue(candidate.TestLoad.RoundedValue,
                                                                       candidate.SuggestedTestLoad),


                                                             ValidationStateBuilder.Ignore)).GetAwaiter()
                                                                                            .GetResult());
        }
    }
}
