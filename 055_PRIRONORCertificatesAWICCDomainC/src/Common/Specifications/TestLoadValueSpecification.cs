/*
 * Checks that the weights recorded for a test load add up to its rounded value. The instance
 * method fetches the device's mass unit once per instance through a lazily started task, then
 * loads the weight-set equipment from the repository. It blocks on both results and passes them to
 * the static overload. A failure from either step ends the check with that failure. The static
 * overload sums the nominal grams of the used weights, converts the total to the device unit and
 * compares it with the test load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Specifications
{
    public sealed class TestLoadValueSpecification : ISpecification<LoadCandidate>
    {
        private readonly IDeviceSettingsService _device;
        private readonly ITestEquipmentRepository _testEquipmentRepository;
        private readonly IWeightUnitConversion _weightUnitConversion;
        private readonly Lazy<Task<Result<MassUnitOfMeasure, IValidationState>>> _uom;

        public TestLoadValueSpecification(
            IDeviceSettingsService device,
            ITestEquipmentRepository testEquipmentRepository,
            IWeightUnitConversion weightUnitConversion)
        {
            _device = device ?? throw new ArgumentNullException(nameof(device));

            _testEquipmentRepository = testEquipmentRepository ??
                                       throw new ArgumentNullException(nameof(testEquipmentRepository));

            _weightUnitConversion = weightUnitConversion ??
                                    throw new ArgumentNullException(nameof(weightUnitConversion));

            // The settings task starts on first access to Value, and every later call on this
            // instance reuses the same task and its cached result.
            _uom = new Lazy<Task<Result<MassUnitOfMeasure, IValidationState>>>(async () =>
            {
                // ConfigureAwait(false) lets the continuation run without the caller's
                // synchronization context, which IsSatisfiedBy blocks synchronously.
                DeviceSettingsReadModel settings = await _device.GetDeviceSettings()
                    .ConfigureAwait(false);
                return MassUnitOfMeasure.Create(settings.MassUnitOfMeasure);
            });
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(LoadCandidate candidate)
        {
            // A null candidate throws instead of producing a validation error.
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));

            // Check runs the repository lookup only when the unit was created, and runs the weight
            // check only when the lookup succeeded; AsUnit drops the passed-through value and the
            // outer GetResult waits for the whole chain.
            return _uom
                .Value
                .GetAwaiter()
                .GetResult()
                .Check(uom => _testEquipmentRepository
                    .GetWeightSetsEquipmentAsync()
                    .Check(equipment => IsSatisfiedBy(
                             candidate.TestLoad.TestLoad.RoundedValue,
                             uom.DisplayName,
                             equipment,
                             candidate.TestLoad.UsedWeights,
                             _weightUnitConversion
                         )
                    )
                )
                .AsUnit()
                .GetAwaiter()
                .GetResult();
        }

        /// <summary>
        /// This overload does no I/O, so it can be called directly with data that is already
        /// loaded.
        /// </summary>
        public static Result<Unit, IValidationState> IsSatisfiedBy(
            decimal testLoadValue,
            string massUnitOfMeasure,
            WeightSetsEquipment equipment,
            Shared.Types.WeightId[] usedWeights,
            IWeightUnitConversion weightUnitConversion)
        {
            return ValidationStateBuilder
                .Pure()
                .Map(_ =>
                {
                    var weightSetNumbers = usedWeights
                        .Select(x => x?.WeightSetNumber?.Value)
                        .Distinct()
                        .ToList();

                    // Only sets referenced by at least one used weight are kept, which narrows the
                    // per-weight lookup below.
                    var usedWeightSets =
                        equipment.WeightSets!.Where(x => weightSetNumbers.Contains(x.Id)).ToList();

                    return usedWeights.Aggregate(decimal.Zero,
                        (current, next) =>
                        {
                            // A weight matches an item only when its set id, weight number and
                            // nominal value all agree.
                            var nominalInGrams = usedWeightSets
                                    .FirstOrDefault(x => x.Id == next?.WeightSetNumber?.Value)?.Items
                                    .FirstOrDefault(x => x.Number == next?.WeightNo && x.NominalInGrams == next?.Nominal)?.NominalInGrams
                                ;

                            return (current + nominalInGrams).GetValueOrDefault();
                        });
                })
                .Map(totalNominalInGrams =>
                    weightUnitConversion.Convert(
                        totalNominalInGrams,
                        MassUnitOfMeasure.Gram.DisplayName,
                        massUnitOfMeasure))
                .Ensure(
                    total => testLoadValue.AlmostEqual(total),
                    ValidationStateBuilder
                        .Zero<Unit>()
                        .AppendError(TestLoadErrors.WeightsCompositionFailure(testLoadValue, "TestLoad"))
                        .Error)
                .AsUnit();
        }
    }
}
