/*
 * Creates, resizes, reads and removes per-device test aggregates, keyed by device id, from the
 * last "BTRM" specification data loaded for that device. Adding a test loads the spec data, maps
 * its test conditions, loads the weighing device and may set its location. It then builds the
 * aggregate and stores it, and may attach weight sets before creating a basic test, either from
 * the spec or as one manual point. Resizing compares the stored point count with a target and then
 * adds or drops points. Each step returns a Result carrying validation state, and a failed step
 * skips the steps after it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.BTR.Domain.SpecData;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Services;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using static System.String;

namespace  PRIRONOR.Certificates.BTR.Domain.Repositories.Impl
{
    /// <summary>
    /// Stores aggregates through the injected entity repository and reports most domain problems as
    /// validation errors. A null device id in the add and update methods throws instead.
    /// </summary>
    public class DeviceTestsRepository : IDeviceTestsRepository
    {
        private readonly ISpecDataRepository<int,BtrSpecData> _specDataRepository;
        private readonly IWeighingDevicesRepository _weighingDeviceRepository;
        private readonly IEntityRepository<DeviceTestsAggregate, DeviceId> _entityRepository;
        /// <summary>
        /// Used only while building a new aggregate, to resolve the services it needs at that
        /// moment.
        /// </summary>
        private readonly IDependencyProvider _dependencyProvider;
        private readonly IBtrProjectSettings _projectSettings;
        
        private readonly ITypeMapper _mapper;

        private readonly IAsyncTypeMapper _asyncMapper;

        #region Constructors

        /// <summary>
        /// Every dependency is required, and a null argument throws ArgumentNullException before
        /// any field is assigned.
        /// </summary>
        public DeviceTestsRepository(
            ISpecDataRepository<int,BtrSpecData> specDataRepository,
            IWeighingDevicesRepository weighingDeviceRepository,
            ITypeMapper mapper, 
            IAsyncTypeMapper asyncMapper,
            IEntityRepository<DeviceTestsAggregate,DeviceId> entityRepository, 
            IDependencyProvider dependencyProvider, 
            IBtrProjectSettings projectSettings)
        {
            if (specDataRepository == null)
            {
                throw new ArgumentNullException(nameof(specDataRepository));
            }

            if (weighingDeviceRepository == null)
            {
                throw new ArgumentNullException(nameof(weighingDeviceRepository));
            }

            if (entityRepository == null)
            {
                throw new ArgumentNullException(nameof(entityRepository));
            }

            if (dependencyProvider == null)
            {
                throw new ArgumentNullException(nameof(dependencyProvider));
            }

            if (projectSettings == null)
            {
                throw new ArgumentNullException(nameof(projectSettings));
            }
            
            _specDataRepository = specDataRepository;
            _weighingDeviceRepository = weighingDeviceRepository;
            _entityRepository = entityRepository;
            _dependencyProvider = dependencyProvider;
            _projectSettings = projectSettings;
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _asyncMapper = asyncMapper ?? throw new ArgumentNullException(nameof(asyncMapper));
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Brings the existing test's point count to totalNumberOfPoints, using loads from the spec
        /// data for any new points. It fails through the validation state when no aggregate is
        /// stored for the device.
        /// </summary>
        public async Task<Result<Unit,IValidationState>> UpdateDeviceTestPointCountFromSpecData(DeviceId deviceId, int totalNumberOfPoints,CancellationToken cancellationToken)
        {
            if (deviceId == null)
            {
                throw new ArgumentNullException(nameof(deviceId));
            }

            // The same device value is passed as both id arguments. A missing spec, or a spec
            // without a basic test setup, leaves specSetup null, so new points get no load instead
            // of failing.
            var specData = await _specDataRepository.LoadLastSpecificationData(deviceId.Value, deviceId.Value, "BTRM",cancellationToken)
                .ConfigureAwait(false);
            var specSetup = specData?.BasicTest?.TestSetup;
            
            
            return ValidationStateBuilder.Pure(await _entityRepository.GetFromRepository(deviceId,cancellationToken).ConfigureAwait(false))
                .Bind(deviceTest =>
                {
                    // The current count comes from the AsFound results when they are set, and from
                    // AsLeft otherwise.
                    var numberOfPoints = (deviceTest.AsFound ?? deviceTest.AsLeft).Points.Count;

                    // Shrinks when there are too many points. For example, 5 existing points and a
                    // target of 3 asks the aggregate to reduce to 3 points.
                    if (numberOfPoints > totalNumberOfPoints)
                    {
                        return deviceTest.DecreaseTestPoints(new BasicTestPointsDecreaseCandidate()
                        {
                            DeviceId = deviceTest.Id,
                            NumberOfPoints = totalNumberOfPoints
                        });
                    }

                    switch (numberOfPoints)
                    {
                        // Grows when there are too few points. For example, 2 existing points and
                        // a target of 5 gives Range(3, 3), which creates points 3, 4 and 5. Each
                        // point takes the load of the spec point at the same position, or null
                        // when there is none.
                        case var minPoints when minPoints < totalNumberOfPoints:
                        {
                            return deviceTest.AddTestPoints(Enumerable.Range(numberOfPoints + 1, totalNumberOfPoints - numberOfPoints)
                                .Select(idx =>
                                    new BasicTestPointSetupCandidate()
                                    {
                                        DeviceId = deviceTest.Id,
                                        PointNo = idx,
                                        TestLoad = specSetup?.TestPoints?.FirstOrDefault(tp => tp.Position == idx)?.TestLoad?.Load
                                    }));
                           
                        }
                        // Equal counts need no change and return plain success.
                        default:
                        {
                            return ValidationStateBuilder.Pure();
                        }
                    }
                });
        }

        
        

        /// <summary>
        /// Builds a new test aggregate for the device from its latest spec data and stores it. It
        /// then applies weight sets and a basic test to it. Without spec data it still creates an
        /// aggregate with default conditions and a single manual point.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> AddDeviceTestFromSpecData(DeviceId deviceId,
            CancellationToken cancellationToken)
        {
            if (deviceId == null)
            {
                throw new ArgumentNullException(nameof(deviceId));
            }
            
            var testSpec = await _specDataRepository.LoadLastSpecificationData(deviceId.Value, deviceId.Value, "BTRM",cancellationToken)
                .ConfigureAwait(false);
            
            var testConditionsSpec = testSpec?.BasicTest?.TestConditions;

            // The mapped conditions keep UsePercentError only when both the project setting and
            // the spec enable it. A missing conditions spec falls back to a default candidate.
            var conditionsCandidate = testConditionsSpec != null ? _mapper.Map<TestConditionsSpec,BasicTestConditionsCandidate>(testConditionsSpec) with {
                UsePercentError = _projectSettings.ItrFunctionalityEnabled && testConditionsSpec.UsePercentError
            } : new BasicTestConditionsCandidate();

            var deviceResult = await _weighingDeviceRepository.GetWeighingDevice(deviceId,cancellationToken)
                .ConfigureAwait(false);

            // The location is set only when the spec carries one. A failure from SetLocation, or
            // from loading the device, stops the chain before anything is stored.
            var deviceTestResult = await deviceResult
                .CheckIf(testSpec?.Location != null && testSpec?.Location != null,
                    device => 
                    {
                        return device.SetLocation(_mapper.Map<DeviceLocationSpec, DeviceLocationCandidate>(testSpec.Location));
                    })
                .Bind(device =>
                {
                    // Services are resolved fresh on each call and handed to the aggregate factory
                    // along with the mapper.
                    return DeviceTestsAggregate.Create(device,
                        conditionsCandidate,
                        _dependencyProvider.Resolve<ISpecificationFactory>(),
                        _dependencyProvider.Resolve<IDeviceInfoProviderFactory>(),
                        _dependencyProvider.Resolve<IDomainEventDispatcher>(),
                        _mapper,
                        _dependencyProvider.Resolve<ITestLoadService>(),
                        _dependencyProvider.Resolve<IMachineTimeProvider>(),
                        _dependencyProvider.Resolve<IRoundingService>(),
                        _dependencyProvider.Resolve<IBasicTestCalculationService>());
                })
                .Map(async deviceTest=>
                {
                    // The aggregate is stored here, before weight sets and the test are applied. A
                    // later failure in this method does not undo this add.
                    await _entityRepository
                        .AddToRepository(deviceId, deviceTest,cancellationToken)
                        .ConfigureAwait(false);
                    return deviceTest;
                })
                .ConfigureAwait(false);

            // Runs only when the spec lists at least one selected weight set. A null spec or a
            // null list makes the comparison false, so this step is skipped.
            var weightSetsResult = await deviceTestResult
                .CheckIf(testSpec?.SelectedWeightSets?.Count > 0,
                   async deviceTest =>
                    {
                        var deviceWeightSetsCandidate = await _asyncMapper.MapAsync<BtrSpecData,DeviceWeightSetsCandidate>(testSpec,cancellationToken).ConfigureAwait(false);
                        return deviceTest.SetWeightSets(deviceWeightSetsCandidate);
                    })
                .ConfigureAwait(false);

            // The two BindIf conditions are opposites, so at most one test creation runs. Each
            // branch returns the aggregate again so the chain can continue, and the final result
            // drops the value to Unit.
            return weightSetsResult
                .BindIf(testSpec?.BasicTest != null, 
                    deviceTest => 
                    {
                        return deviceTest.CreateTest(
                                _mapper.Map<BtrSpecData, BasicTestSetupCandidate>(testSpec))
                            .Map(_ => deviceTest);
                    })
                .BindIf(testSpec?.BasicTest == null, 
                    deviceTest => 
                    {
                        // The fallback test is marked manual and has only point 1, with no test
                        // load.
                        return deviceTest.CreateTest(new BasicTestSetupCandidate()
                        {
                            DeviceId = deviceTest.Id,
                            Source = TestSource.Manual, 
                            Points = Enumerable.Range(1, 1)
                                .Select(idx =>
                                    new BasicTestPointSetupCandidate()
                                    {
                                        DeviceId = deviceTest.Id,
                                        PointNo = idx,
                                        TestLoad =  null
                                    })
                                .ToList().AsReadOnly()
                        })
                            .Map(_ => deviceTest);
                    })
                .AsUnit();
        }

        /// <summary>
        /// Returns the stored aggregate, or a validation error naming deviceId when the id is null
        /// or nothing is stored for it.
        /// </summary>
        public async Task<Result<DeviceTestsAggregate, IValidationState>> GetDeviceTest(DeviceId deviceId,
            CancellationToken cancellationToken)
        {
            // Filled by the out parameter of TryGetFromRepository and read only when that call
            // reports success.
            DeviceTestsAggregate deviceTest;

            return deviceId != null
                ? await _entityRepository.TryGetFromRepository(deviceId, out deviceTest,cancellationToken).ConfigureAwait(false) 
                    ? ValidationStateBuilder.Pure(deviceTest)
                    :ValidationStateBuilder.AppendError(ValidationStateBuilder.Zero<DeviceTestsAggregate>(),
                        ValidationError.Error(nameof(deviceId), Format("Device test for device {0} does not exist", deviceId.Value)))
                : ValidationStateBuilder.AppendError(ValidationStateBuilder.Zero<DeviceTestsAggregate>(),
                    ValidationError.Error(nameof(deviceId), "Device id is not initialized"));

        }

        /// <summary>
        /// Deletes the stored test for a non-primary device. A null id, an unknown device or a
        /// primary device returns a validation error without removing anything.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> RemoveDevice(DeviceId deviceId,
            CancellationToken cancellationToken)
        {
            if (deviceId == null)
            {
                return ValidationStateBuilder.AppendError(ValidationStateBuilder.Zero(), ValidationError.Error(nameof(deviceId),
                    "Device id is not initialized"));
            }

            if (await _entityRepository.TryGetFromRepository(deviceId, out var deviceTestAggregate,cancellationToken).ConfigureAwait(false))
            {
                // Tests that belong to the primary device are never removed through this method.
                if (deviceTestAggregate.Device.IsPrimary)
                {
                    return ValidationStateBuilder.AppendError(ValidationStateBuilder.Zero(),
                        ValidationError.Error(nameof(deviceId), "Cannot remove tests for primary device"));
                }

                // Removal happens only after the aggregate was found and checked for the primary
                // flag.
                await _entityRepository
                    .RemoveFromRepository(deviceId,cancellationToken)
                    .ConfigureAwait(false);
                
                return ValidationStateBuilder.Pure();
            }

            // Reached only when no aggregate is stored for the given id.
            return ValidationStateBuilder.AppendError(ValidationStateBuilder.Zero(),
                ValidationError.Error(nameof(deviceId), Format("Device test for device {0} does not exist", deviceId.Value)));
        }
        #endregion
    }
}
