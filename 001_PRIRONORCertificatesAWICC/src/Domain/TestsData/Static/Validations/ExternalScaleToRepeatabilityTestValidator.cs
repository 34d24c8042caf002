/*
 * Checks that a repeatability test may be attached to the external scale. Both objects must be
 * present, the test must have 6 to 10 indications, and its test load must be positive and no
 * larger than the device's maximum capacity. Every failed check throws a
 * DomainValidationException, and the only Result ever returned is the success value from
 * ValidationStateBuilder.Pure().
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;


namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Validations
{
    public class ExternalScaleToRepeatabilityTestValidator: IModelValidator<ExternalScaleModel,RepeatabilityTestModel>
    {
        /// <summary>
        /// Supplies the device whose maximum capacity caps the test load.
        /// </summary>
        private readonly IAwiccDeviceRepository _deviceRepository;
        public ExternalScaleToRepeatabilityTestValidator(IAwiccDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository;
        }

        public async Task<Result<Unit, IValidationState>> Validate(ExternalScaleModel parent, RepeatabilityTestModel child, CancellationToken cancellationToken)
        {
            if(parent == null)
            {
                throw new DomainValidationException($"External Scale cannot be null");
            }

            if(child == null)
            {
                throw new DomainValidationException($"Repeatability test cannot be null");
            }

            // The indications are materialized once so that their count can be checked.
            var indications = (await child.GetIndications().ConfigureAwait(true)).ToArray();
            // Both bounds are inclusive: 6 and 10 indications pass, while 5 or 11 throw.
            if(indications.Length < 6 || indications.Length > 10)
            {
                throw new DomainValidationException($"Repeatability indications must be between 6 and 10");
            }

            var device = await _deviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);
            // Zero and negative loads fail, as does any load above the device's largest maximum
            // capacity. The load is cast to decimal for the comparison.
            if(child.TestLoad.TestLoadValue <= 0 || (decimal)child.TestLoad.TestLoadValue > device.GetDeviceMaxCapacity())
            {
                throw new DomainValidationException($"Test load value must be equal to or less than the largest Maximum Capacity value of the device");
            }

            return ValidationStateBuilder.Pure();
        }
    }
}
