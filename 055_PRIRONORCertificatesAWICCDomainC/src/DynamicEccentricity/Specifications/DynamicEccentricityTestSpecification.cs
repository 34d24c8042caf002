/*
 * Validates a dynamic eccentricity test candidate. It reads the method selection to learn whether
 * indications are collected over USB, loads the stored test by the candidate's TestId to get its
 * closest-3 flag, and hands both, with the injected services, to DynamicEccentricityTest.Validate.
 * Both asynchronous steps are waited on synchronously, so IsSatisfiedBy returns a finished Result.
 * A failed repository lookup stops the Bind chain before Validate runs.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Specifications
{
    public class DynamicEccentricityTestSpecification : ISpecification<DynamicEccentricityTestCandidate>
    {
        private IDeviceSettingsService _deviceSettingsService;
        private IDynamicEccentricityNumberOfWeighingsService _dynamicNumberOfWeighingsService;
        private IDynamicEccentricityToleranceService _toleranceService;
        private IAWIIndicationService _dynamicReproducibilityIndicationService;
        private IDynamicEccentricityTestRepository _testRepository;
        private IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;

        public DynamicEccentricityTestSpecification(
            IDeviceSettingsService deviceSettingsService,
            IDynamicEccentricityNumberOfWeighingsService dynamicNumberOfWeighingsService,
            IDynamicEccentricityToleranceService toleranceService,
            IAWIIndicationService dynamicReproducibilityIndicationService,
            IDynamicEccentricityTestRepository dynamicEccentricityTestRepository,
            IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
        {
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _dynamicNumberOfWeighingsService = dynamicNumberOfWeighingsService ?? throw new ArgumentNullException(nameof(dynamicNumberOfWeighingsService));
            _toleranceService = toleranceService ?? throw new ArgumentNullException(nameof(toleranceService));
            _dynamicReproducibilityIndicationService = dynamicReproducibilityIndicationService ?? throw new ArgumentNullException(nameof(dynamicReproducibilityIndicationService));
            _testRepository = dynamicEccentricityTestRepository ?? throw new ArgumentNullException(nameof(dynamicEccentricityTestRepository));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(DynamicEccentricityTestCandidate candidate)
        {
            // The method selection is read before the candidate is checked for null, so this read
            // happens even for a null candidate.
            var methodSelection = _methodSelectionReadModelRepository.GetReadModelAsync().GetAwaiter().GetResult();
            // Compares the stored collection method by its Name string; any other value counts as
            // a non-USB source.
            var isUSBSource = methodSelection.TestMethods.IndicationCollectMethod == IndicationCollectMethod.USB.Name;

            // A null candidate throws ArgumentNullException instead of producing a failed
            // validation result.
            return ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Bind(_ => _testRepository.GetAsync(candidate.TestId, default))
                .Bind(test => DynamicEccentricityTest.Validate(candidate, test.IsOimlClosest3WeighingTest, isUSBSource, _deviceSettingsService, _dynamicNumberOfWeighingsService, _toleranceService, _dynamicReproducibilityIndicationService))
                .GetAwaiter()
                .GetResult();
        }
    }
}
