/*
 * Converts the domain test plan matrix into its DTO and adds data from the device read model to
 * each conveyor. Map reads the device once, then walks lanes and their conveyors. Each conveyor
 * gets a new DTO that combines the matrix's option values with the matching device conveyor's
 * length, instrument type and range capacities. Options use the one-argument Lockable constructor;
 * the query handler later sets their real locks through TestPlanMatrixLockableService.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Linq;
using MM = PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Services
{
    public class TestPlanMatrixMappingService : ITestPlanMatrixMappingService
    {
        private readonly ICertificateReadModelRepository _deviceRepository;

        public TestPlanMatrixMappingService(ICertificateReadModelRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        /// <summary>
        /// A null matrix throws before the device is read.
        /// </summary>
        public TestPlanMatrixDto Map(TestPlanMatrix sourceMatrix)
        {
            if (sourceMatrix is null)
            {
                throw new ArgumentNullException(nameof(sourceMatrix));
            }
            // GetAwaiter().GetResult() waits for the async read so that Map can stay synchronous,
            // and CancellationToken.None means the read cannot be cancelled. TryGetValue puts the
            // device read model into device.
            _deviceRepository.GetDeviceReadModel(CancellationToken.None)
                .GetAwaiter()
                .GetResult()
                .TryGetValue(out var device);
            // ToList runs the lane mapping once, here. AsReadOnly gives a read-only list, but the
            // DTOs inside stay mutable, which the lock service needs.
            return new TestPlanMatrixDto
            {
                LaneConfigurationList =
                    sourceMatrix
                        .LaneConfigurationList
                        .Select(d =>
                        MapLaneConfiguration(
                            d,
                            device))
                        .ToList()
                        .AsReadOnly()
            };
        }

        private static TestPlanLaneConfigurationDto MapLaneConfiguration(
            MM.TestPlanLaneConfiguration laneConfiguration,
            Domain.Context.CertificatesInitialization.ReadModels.DeviceReadModel device)
        {
            return new TestPlanLaneConfigurationDto
            {
                LaneNumber = laneConfiguration.LaneNumber,
                ConveyorConfigurationList =
                    laneConfiguration
                            .ConveyorConfigurationList
                            .Select(
                            d => MapConveyorConfiguration(
                                d,
                                device.Conveyors.Single(c => c.Number == d.ConveyorNumber),
                                device.UnitsOfMeasures.LengthUnitOfMeasure))
                            .ToList()
                            .AsReadOnly()
            };

        }

        private static TestPlanConveyorConfigurationDto MapConveyorConfiguration(
            MM.TestPlanConveyorConfiguration testPlanConveyorConfiguration,
            Domain.Context.Common.ReadModels.ConveyorReadModel conveyor,
            string lengthUnitOfMeasure)
        {
            // The option values, conveyor number and SumScale come from the matrix. Length,
            // instrument type and range capacities come from the device conveyor. ToArray copies
            // the capacities in device range order.
            return new TestPlanConveyorConfigurationDto
            {
                ConfigureDynamicEccentricity = new Lockable<bool>(testPlanConveyorConfiguration.ConfigureDynamicEccentricity),
                ConfigureDynamicRepeatability = new Lockable<bool>(testPlanConveyorConfiguration.ConfigureDynamicRepeatability),
                ConfigureDynamicReproducibility = new Lockable<bool>(testPlanConveyorConfiguration.ConfigureDynamicReproducibility),
                ConfigureStaticEccentricity = new Lockable<bool>(testPlanConveyorConfiguration.ConfigureStaticEccentricity),
                ConfigureStaticEOI = new Lockable<bool>(testPlanConveyorConfiguration.ConfigureStaticEOI),
                ConfigureStaticRepeatability = new Lockable<bool>(testPlanConveyorConfiguration.ConfigureStaticRepeatability),
                ConveyorNumber = testPlanConveyorConfiguration.ConveyorNumber,
                Length = conveyor.Length,
                LengthUnitOfMeasure = lengthUnitOfMeasure,
                InstrumentType = conveyor.InstrumentType,
                RangeMaxCapacities = conveyor.Ranges.Select(d => d.Capacity).ToArray(),
                SumScale = testPlanConveyorConfiguration.SumScale
            };
        }
    }
}
