/*
 * Checks a test load against the range that its repeatability test belongs to. The parent test's
 * id decides the bounds. An empty range id at the AsFound stage only caps the load at the device's
 * maximum capacity. In any other case the load must lie inside its range's band: the first range
 * runs from its d value to its capacity, and each later range starts one d above the previous
 * range's capacity. Failures throw a DomainValidationException whose message contains the bounds.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Validations
{
    public class RepeatabilityTestToTestLoadValidator: IModelValidator<RepeatabilityTestModel, ITestLoad>
    {
        /// <summary>
        /// Source of the device whose ranges and capacity give the bounds.
        /// </summary>
        private readonly IAwiccDeviceRepository _deviceRepository;
        public RepeatabilityTestToTestLoadValidator(IAwiccDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository;
        }

        public async Task<Result<Unit, IValidationState>> Validate(RepeatabilityTestModel parent, ITestLoad child, CancellationToken cancellationToken)
        {
            if (parent == null)
            {
                throw new DomainValidationException($"External Scale cannot be null");
            }

            if (child == null)
            {
                throw new DomainValidationException($"Test Load cannot be null");
            }

            var device = await _deviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);

            // This case returns after the capacity check alone, so FindRange is never called with
            // an empty range id.
            if(parent.TestId == SharedTypes.RangeId.Empty && parent.TestId.Stage == Shared.Enums.CertificateStage.AsFound)
            {
                if (child.TestLoadValue > device.GetDeviceMaxCapacity())
                {
                    throw new DomainValidationException(
                        $"Test load must be equal to or less than the largest Maximum Capacity value of the device");
                }

                return ValidationStateBuilder.Pure();
            }

            // The range of the parent test; its DValue and Capacity bound the load in both
            // branches below.
            var range = device.FindRange(parent.TestId);
            if(parent.TestId.RangeId.RangeNo == 1 )
            {
                // Inclusive band: with a d of 0.01 and a capacity of 15, loads from 0.01 through
                // 15 pass.
                if(child.TestLoadValue < range.DValue || child.TestLoadValue > range.Capacity)
                {
                    throw new DomainValidationException($"Test load must be between {range.DValue} and {range.Capacity}");
                }
            }
            else
            {
                // The previous range is looked up with the current range id and a range number one
                // lower.
                var prevRange = device.FindRange(new AWICC.SharedTypes.RangeId(parent.TestId.RangeId                                                                                              , parent.TestId.RangeId.RangeNo - 1));
                // The lower bound is one d above the previous capacity. With a previous capacity
                // of 15 and a d of 0.02, range 2 accepts 15.02 up to its own capacity, and 15
                // itself throws.
                if (child.TestLoadValue < prevRange.Capacity + range.DValue ||
                    child.TestLoadValue > range.Capacity)
                {
                    throw new DomainValidationException(
                        $"Test load must be between {prevRange.Capacity + range.DValue} and {range.Capacity}");
                }
            }
           

            return ValidationStateBuilder.Pure();
        }
    }
}
