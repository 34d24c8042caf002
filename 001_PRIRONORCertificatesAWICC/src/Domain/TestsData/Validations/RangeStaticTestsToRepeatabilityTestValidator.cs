/*
 * Validates a repeatability test against the range static tests it is being attached to. It caps
 * the indications at 10, then sets a minimum count from the device's mass unit system. For metric
 * devices that minimum also depends on the range's d value and on the test load, both converted to
 * kilograms. The test load must fall inside its range's band, and finally the test's id and stage
 * must match the parent's. Each failure throws a DomainValidationException, and success returns
 * the Pure() state.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Devices.Enums;
using static PRIRONOR.Certificates.Shared.Enums.MassUnitOfMeasureExtender;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Validations
{
    public class RangeStaticTestsToRepeatabilityTestValidator: IModelValidator<RangeStaticTests, RepeatabilityTestModel>
    {
        private readonly IAwiccDeviceRepository _deviceRepository;
        /// <summary>
        /// Converts the range's d value and the test load to kilograms, so the metric thresholds
        /// hold whatever mass unit the device uses.
        /// </summary>
        private readonly IWeightUnitConversion _weightUnitConversion;


        public RangeStaticTestsToRepeatabilityTestValidator(
            IAwiccDeviceRepository deviceRepository, IWeightUnitConversion weightUnitConversion)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        }

        public  async Task<Result<Unit, IValidationState>> Validate(RangeStaticTests parent, RepeatabilityTestModel child, CancellationToken cancellationToken)
        {
            if(parent == null)
            {
                throw new DomainValidationException($"Range static tests cannot be null");
            }

            if(child == null)
            {
                throw new DomainValidationException($"Repeatability test cannot be null");
            }

            var indications = (await child.GetIndications().ConfigureAwait(true)).ToArray();
            // The upper limit is checked first and does not depend on the device.
            if(indications.Length > 10)
            {
                throw new DomainValidationException($"Repeatability cannot exceed 10 indications");
            }

            var device = await _deviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);

            // Stays 0 for any unit system not handled below, which means no minimum applies.
            var minIndication = 0;
            switch (device.UnitsOfMeasure.Mass.System())
            {
                case WeightSystem.Avoirdupois:
                {
                    // Avoirdupois devices need at least 6 indications.
                    minIndication = 6;
                    break;
                }
                    
                case WeightSystem.Metric:
                {
                    // The d value comes from the parent's range and the load from the test; both
                    // are converted from the device's mass unit to kilograms.
                    var rangeDValue =_weightUnitConversion.Convert(device.FindRange(parent.RangeId).DValue, device.UnitsOfMeasure.Mass, MassUnitOfMeasure.Kilogram);
                    var loadWeightInKg = _weightUnitConversion.Convert(child.TestLoad.TestLoadValue, device.UnitsOfMeasure.Mass,MassUnitOfMeasure.Kilogram);
                    // Thresholds are in kilograms. A device in grams with a d of 0.1 g gives
                    // 0.0001 kg and needs 10 indications; a d of 0.5 g gives 0.0005 kg and needs
                    // 6.
                    if (rangeDValue <= 0.0001m)
                    {
                        minIndication = 10;
                    }
                    else if (rangeDValue < 1)
                    {
                        minIndication = 6;
                    }
                    else if (rangeDValue >= 1 && loadWeightInKg < 100)
                    {
                        // A d of 1 kg or more still needs 6 when the load is under 100 kg, for
                        // example a d of 1 kg with a 50 kg load.
                        minIndication = 6;
                    }
                    else
                    {
                        // Only coarse ranges with heavy loads drop to 3, for example a d of 2 kg
                        // with a 500 kg load.
                        minIndication = 3;
                    }

                    break;
                }
            }

            // Fewer indications than the chosen minimum throw; exactly the minimum passes.
            if(indications.Length < minIndication)
            {
                throw new DomainValidationException($"Repeatability cannot have less indications than {minIndication}");
            }

            // The load bounds use the range named by the test's own id, not the parent's range id
            // used for the d value above.
            var range = device.FindRange(child.TestId);
            // First range: the load must lie between its d value and its capacity, both inclusive.
            if (child.TestId.RangeId.RangeNo == 1)
            {
                if(child.TestLoad.TestLoadValue < range.DValue || child.TestLoad.TestLoadValue > range.Capacity)
                {
                    throw new DomainValidationException($"Test load must be between {range.DValue} and {range.Capacity}");
                }
            }
            else
            {
                // The previous range uses the test's range id with a range number one lower; the
                // band starts one d above its capacity.
                var prevRange = device.FindRange(new AWICC.SharedTypes.RangeId(child.TestId.RangeId, child.TestId.RangeId.RangeNo - 1));
                if (child.TestLoad.TestLoadValue < prevRange.Capacity + range.DValue ||
                    child.TestLoad.TestLoadValue > range.Capacity)
                {
                    throw new DomainValidationException(
                        $"Test load must be between {prevRange.Capacity + range.DValue} and {range.Capacity}");
                }
            }

            // This check runs last, so a test from another range or stage may first be rejected by
            // the indication or load checks above, with their messages instead of this one.
            if (parent.RangeId != child.TestId || parent.Stage != child.TestId.Stage)
            {
                throw new DomainValidationException($"Incorrect repeatability test {child.TestId} attached to {parent.RangeId} with Stage: {parent.Stage}");
            }

            return ValidationStateBuilder.Pure();
        }
    }
}
