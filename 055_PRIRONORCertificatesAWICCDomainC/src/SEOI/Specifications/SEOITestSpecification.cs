/*
 * Specification that checks an SEOI test candidate by handing it to SEOITest.Validate. It loads
 * the method selection read model to get the MID service and passes that along with the device
 * settings service, the specification factory and the indication service. Both async calls are
 * awaited by blocking, so the ISpecification method stays synchronous, and the validation outcome
 * is reduced to Unit.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Specifications
{
    public class SEOITestSpecification : ISpecification<SEOITestCandidate>
    {
        #region Private Fields
        private IDeviceSettingsService _deviceSettingsService;
        private IAWIIndicationService _dynamicReproducibilityIndicationService;
        private ISpecificationFactory _specificationFactory;
        private IMethodSelectionReadModelRepository _methodSelectionRepository;
        #endregion Private Fields

        #region Public Constructors
        /// <summary>
        /// Every dependency is required; a null argument throws here, so IsSatisfiedBy can use the
        /// fields without further checks.
        /// </summary>
        public SEOITestSpecification(IDeviceSettingsService deviceSettingsService,
                               ISpecificationFactory specificationFactory,
                               IAWIIndicationService dynamicReproducibilityIndicationService,
                               IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
        {
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
            _methodSelectionRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
            _dynamicReproducibilityIndicationService = dynamicReproducibilityIndicationService ?? throw new ArgumentNullException(nameof(dynamicReproducibilityIndicationService));
        }
        #endregion Public Constructors

        #region Public Methods
        public Result<Unit, IValidationState> IsSatisfiedBy(SEOITestCandidate candidate)
        {
            // Fetched on every call; GetAwaiter().GetResult() blocks until the task ends and
            // rethrows its exception directly rather than wrapped in an AggregateException.
            var methodSelection = _methodSelectionRepository.GetReadModelAsync().GetAwaiter().GetResult();
            _ = candidate ?? throw new ArgumentNullException(nameof(candidate));

            // AsUnit drops the success value, so the caller sees only success or the validation
            // state describing the failure.
            return SEOITest.Validate(candidate, methodSelection.Services.MID, _deviceSettingsService, _specificationFactory, _dynamicReproducibilityIndicationService).GetAwaiter().GetResult().AsUnit();
        }
        #endregion Public Methods
    }
}
