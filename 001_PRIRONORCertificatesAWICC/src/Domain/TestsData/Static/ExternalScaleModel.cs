/*
 * Holds an external scale's manufacturer, serial number, calibration date and readability, and
 * publishes domain events when the readability or a repeatability test is set. The string setters
 * check their values synchronously with the fluent argument checks. The two async setters first
 * run the injected model validator on this instance and the new value, and only then assign or
 * dispatch. If the validator throws, nothing changes and no event goes out.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Events;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.TypeMapping;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.ValidationExtensions;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.StringExtender;

using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Static;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static
{
    public class ExternalScaleModel
    {
        /// <summary>
        /// Publishes the change events that the two async setters raise, each with the caller's
        /// cancellation token.
        /// </summary>
        private readonly IAnyEventDispatcher _domainEventDispatcher;
        private readonly IModelValidator _modelValidator;
        /// <summary>
        /// Converts a repeatability test model into the DTO that the test-set event carries.
        /// </summary>
        private readonly ITypeMapper<RepeatabilityTestModel, RepeatabilityTestDto> _testTypeMapper;

        public ExternalScaleModel(IAnyEventDispatcher domainEventDispatcher, IModelValidator modelValidator, ITypeMapper<RepeatabilityTestModel, RepeatabilityTestDto> testTypeMapper)
        {
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _testTypeMapper = testTypeMapper ?? throw new ArgumentNullException(nameof(testTypeMapper));
        }

        private string _manufacturer;
        public string Manufacturer
        {
            get => _manufacturer;
            // The value passes through the fluent checks for a non-empty string of at most 30
            // characters before it is stored.
            set => _manufacturer = value.RequireArgument(nameof(Manufacturer)).NotNullOrEmpty().NotLongerThan(30);
        }

        private string _serialNumber;
        public string SerialNumber
        {
            get => _serialNumber;
            // Same checks as Manufacturer, with a limit of 40 characters.
            set => _serialNumber = value.RequireArgument(nameof(SerialNumber)).NotNullOrEmpty().NotLongerThan(40);
        }

        /// <summary>
        /// Nullable and set without any check, so a scale with no calibration date is a valid
        /// state.
        /// </summary>
        public DateTime? LastCalibrationDate { get; set; }

        /// <summary>
        /// The private setter means the readability can change only through SetReadability, which
        /// validates it and raises an event.
        /// </summary>
        public decimal Readability { get; private set; }
        public async Task SetReadability(decimal readability, CancellationToken cancellationToken)
        {
            // Validation runs before the assignment, so a validator that throws leaves the old
            // readability in place and no event is sent.
            await _modelValidator.Validate(this, readability, cancellationToken).ConfigureAwait(true);
            Readability = readability;
            // The event carries the value that was just stored.
            await _domainEventDispatcher.DispatchAsync(new ExternalScaleReadabilityChangedEvent
            {
                Readability = Readability
            },cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// The test is not stored on this model: after validation it is only mapped to its DTO and
        /// published in the event.
        /// </summary>
        public async Task SetRepeatabilityTest(RepeatabilityTestModel test,CancellationToken cancellationToken)
        {
            // Null is rejected before the validator or the mapper sees it.
            if(test == null)
            {
                throw new ArgumentNullException(nameof(test));
            }

            await _modelValidator.Validate(this, test, cancellationToken).ConfigureAwait(true);

            await _domainEventDispatcher.DispatchAsync(new ExternalScaleRepeatabilityTestSetEvent
            {
                RepeatabilityTest = _testTypeMapper.Map(test)
            }, cancellationToken).ConfigureAwait(true);
        }
    }
}
