/*
 * Answers a configuration query for a static repeatability test. It loads the device and the test
 * entity inside one unit of work and derives the allowed test-load window from the tested range
 * and the range below it. The maximum reading count is fixed at ten. The minimum reading count is
 * chosen from the mass unit system, the range's d value and the current test load.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Queries.Handlers;

public class GetStaticRepeatabilityTestConfigurationQueryHandler
    : IRequestHandler<GetStaticRepeatabilityTestConfigurationQuery, StaticRepeatabilityTestConfiguration>
    {
    private readonly IUoWManager _uowManager;
    private readonly IAwiccDeviceRepository _awiccDeviceRepository;
    private readonly IWeightUnitConversion _weightUnitConversion;
    private readonly IEntityRepository<RepeatabilityTestModel, StaticTestId> _testEntityRepository;

    public GetStaticRepeatabilityTestConfigurationQueryHandler(
        IUoWManager uowManager,
        IAwiccDeviceRepository awiccDeviceRepository,
        IWeightUnitConversion weightUnitConversion,
        IEntityRepository<RepeatabilityTestModel, StaticTestId> testEntityRepository)
        {
        _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
        _awiccDeviceRepository = awiccDeviceRepository ?? throw new ArgumentNullException(nameof(awiccDeviceRepository));
        _weightUnitConversion =
            weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        _testEntityRepository =
            testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
        }

    public async Task<StaticRepeatabilityTestConfiguration> Handle(GetStaticRepeatabilityTestConfigurationQuery request, CancellationToken cancellationToken)
        {
        if (request == null)
            {
            throw new ArgumentNullException(nameof(request));
            }

        // The unit of work is disposed when Handle returns, so both repository reads below run
        // inside it.
        using var unit = _uowManager.CreateUnitOfWork();

        var device = await _awiccDeviceRepository.GetAwDevice(cancellationToken).ConfigureAwait(true);

        // The test id is cast to a range id to find the range under test; its capacity and d value
        // bound the test load.
        var currRange = device.FindRange((RangeId) request.TestId);

        // Range 1 has no range below it; for any later range, the same conveyor's range numbered
        // one lower is looked up.
        var prevRange = currRange.RangeId.RangeNo != 1
            ? device.FindRange(new RangeId((ConveyorId) request.TestId.RangeId,
                request.TestId.RangeId.RangeNo - 1))
            : null;

        // Minimum load is d for range 1 and otherwise the previous capacity plus d, so a previous
        // capacity of 60 kg with d of 0.02 kg gives a window from 60.02 kg up to the current
        // capacity.
        var result = new StaticRepeatabilityTestConfiguration
            {
                TestLoadRange = new TestLoadRangeDto
                    {
                        Minimum = prevRange == null ? currRange.DValue : prevRange.Capacity + currRange.DValue ,
                        Maximum = currRange.Capacity,
                    },
                MaxIndicationCount = 10,
                UnitOfMeasure = device.UnitsOfMeasure.Mass
            };

        // The test entity is read only for its test load, which the metric branch uses.
        var testEntity = await _testEntityRepository.GetFromRepository(request.TestId, cancellationToken).ConfigureAwait(true);

        switch (device.UnitsOfMeasure.Mass.System())
            {
            case WeightSystem.Metric:
                {
                // minLoadInKg holds the range's d value converted to kilograms; for example d of 5
                // g becomes 0.005 kg and so six readings, while d of 2 kg with a 150 kg test load
                // gives three.
                var minLoadInKg = _weightUnitConversion.Convert(currRange.DValue, device.UnitsOfMeasure.Mass,
                    MassUnitOfMeasure.Kilograms);
                // No test load yet counts as zero, which with d of at least 1 kg falls into
                // the six-reading case.
                var testLoadInKg = testEntity.TestLoad == null
                    ? decimal.Zero
                    : _weightUnitConversion.Convert((decimal) testEntity.TestLoad.TestLoadValue, device.UnitsOfMeasure.Mass, MassUnitOfMeasure.Kilograms);

                // Branch order matters: the first match wins, so d at or below 0.0001 kg gives 10
                // readings, d below 1 kg gives 6, d of at least 1 kg with a test load below 100 kg
                // gives 6, and anything else gives 3.
                if (minLoadInKg <= 0.0001m)
                    {
                    result.MinIndicationCount = 10;
                    }
                else if (minLoadInKg < 1)
                    {
                    result.MinIndicationCount = 6;
                    }
                else if (minLoadInKg >= 1 && testLoadInKg < 100)
                    {
                    result.MinIndicationCount = 6;
                    }
                else
                    {
                    result.MinIndicationCount = 3;
                    }

                break;
                }

            // Avoirdupois devices need at least six readings whatever d or the test load; a system
            // matching neither case leaves MinIndicationCount unassigned here.
            case WeightSystem.Avoirdupois:
                {
                result.MinIndicationCount = 6;
                break;
                }
            }

        return result;
        }
    }
