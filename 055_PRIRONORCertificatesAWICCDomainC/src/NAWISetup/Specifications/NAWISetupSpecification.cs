/*
 * Checks a setup candidate by passing it to NAWIControlInstrumentSetup.Validate, together with the
 * dynamic test load articles and three services. IsSatisfiedBy reads the articles on every call,
 * blocking until the read finishes, and only then validates. Callers receive either success or the
 * errors collected by that validation.
 */
using System;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;

using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;

using MediatR;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.Specifications
{
    public class NAWISetupSpecification : ISpecification<NAWIControlInstrumentSetupCandidate>
    {
        private IDynamicTestLoadReadModelRepository _testLoadRepository;
        private IAwiccHighResolutionService _awiccHighResolutionService;
        private INAWIIndicationService _nawiService;
        private IDeviceSettingsService _deviceSettingsService;

        /// <summary>
        /// Each of the four stored dependencies is null-checked here, so a missing one fails at
        /// construction rather than on the first call.
        /// </summary>
        public NAWISetupSpecification(INAWIIndicationService nAWIIndicationService,
                                      ISpecificationFactory specificationFactory,
                                      IDynamicTestLoadReadModelRepository dynamicTestLoadReadModelRepository,
                                      IAwiccHighResolutionService awiccHighResolutionService,
                                      IDeviceSettingsService deviceSettingsService)
        {
            _nawiService = nAWIIndicationService ?? throw new ArgumentNullException(nameof(nAWIIndicationService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _awiccHighResolutionService = awiccHighResolutionService ?? throw new ArgumentNullException(nameof(awiccHighResolutionService));
            _testLoadRepository = dynamicTestLoadReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadReadModelRepository));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(NAWIControlInstrumentSetupCandidate candidate)
        {
            // Blocks the calling thread on the async read with no cancellation;
            // GetAwaiter().GetResult() rethrows the original exception rather than an
            // AggregateException. The read happens before the null check on candidate, so a null
            // candidate still triggers it.
            var articleIdsRm = _testLoadRepository.GetDynamicTestLoadDefinitionReadModelAsync(System.Threading.CancellationToken.None).GetAwaiter().GetResult();

            // Combine with ValidationStateBuilder.Ignore merges the candidate and the validation
            // result. AsUnit then drops the value, leaving only success or the collected errors.
            return ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate))).Combine(NAWIControlInstrumentSetup.Validate(candidate, articleIdsRm.Articles, _nawiService, _awiccHighResolutionService, _deviceSettingsService), ValidationStateBuilder.Ignore).AsUnit();
        }
    }
}
