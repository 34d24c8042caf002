/*
 * Answers the MID options defaults query by building one MIDOptionsDefaults object. Device
 * settings are read first and supply the mass unit and the lane and conveyor counts. The fixed
 * choice lists are the Name of each entry in the domain's static value-object sets, while MID
 * types and weigh cells come from the MID service. A lane-by-conveyor grid of test items, all
 * marked not started, is built from those counts, and the stored electrical components then fill
 * in the conformity fields.
 */
using AutoMapper;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetMIDOptionsDefaults
{
    public class GetMIDOptionsDefaultsHandler : IRequestHandler<GetMIDOptionsDefaultsQuery, MIDOptionsDefaults>
    {
        private readonly IDeviceSettingsService _deviceSettings;
        private readonly IMIDService _mIDService;
        private readonly IElectricalComponentsReadModelRepository _electricalComponentsReadModelRepository;

        public GetMIDOptionsDefaultsHandler(IDeviceSettingsService deviceSettings, IMIDService mIDService
                                            , IElectricalComponentsReadModelRepository electricalComponentsReadModelRepository)
        {
            // Each dependency is checked at construction, so a missing registration fails when the
            // handler is created rather than partway through Handle.
            _deviceSettings = deviceSettings ?? throw new ArgumentNullException(nameof(deviceSettings));
            _mIDService = mIDService ?? throw new ArgumentNullException(nameof(mIDService));
            _electricalComponentsReadModelRepository = electricalComponentsReadModelRepository ?? throw new ArgumentNullException(nameof(electricalComponentsReadModelRepository));
        }

        /// <summary>
        /// The request carries nothing that is read here; the result depends only on device
        /// settings, static lists and the two repositories.
        /// </summary>
        public async Task<MIDOptionsDefaults> Handle(GetMIDOptionsDefaultsQuery request, CancellationToken cancellationToken)
        {
            // Settings must be loaded before the initializer, because both UnitOfMeasure and the
            // lane and conveyor counts for the test grid come from them.
            var deviceSettings = await _deviceSettings.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            // The initializer runs its two awaits one after the other, MID types first and then
            // weigh cells. TechnicianInfo is deliberately left null in these defaults.
            MIDOptionsDefaults midOptions = new MIDOptionsDefaults
            {
                TechnicianInfo = null
                ,
                UnitOfMeasure = deviceSettings.MassUnitOfMeasure
                ,
                MIDApprovalNumbers = ApprovalNumber.ApprovalNumbers.Select(n => n.Name).ToReadOnlyCollection()
                ,
                MIDFrequencies = Frequency.Frequencies.Select(n => n.Name).ToReadOnlyCollection()
                ,
                MIDTypes = await _mIDService.GetMIDtypes(cancellationToken).ConfigureAwait(false)
                ,
                MIDPowerSupplies = PowerSupply.PowerSupplies.Select(n => n.Name).ToReadOnlyCollection()
                ,
                TemperatureLimits = TemperatureLimit.TemperatureLimits.Select(n => n.Name).ToReadOnlyCollection()
                ,
                VerificationsResults = VerificationsResult.VerificationsResults.Select(n => n.Name).ToReadOnlyCollection()
                ,
                WeightCells = await _mIDService.GetWeighCells(cancellationToken).ConfigureAwait(false)
                ,
                TestResultsList = CreateLaneConveyorList(deviceSettings.NumberOfLanes, deviceSettings.Conveyors.Count).ToReadOnlyCollection()
            };

            // Tap runs only when the lookup succeeds; on failure, or when no components were
            // stored (the electrical components screen moves on even when saving them failed), the
            // conformity load cell, type and HMI software version are left unset and the options
            // are still returned without an error.
            await _electricalComponentsReadModelRepository.GetElectricalComponentsAsync(cancellationToken)
            .Tap(components =>
            {
                // The null-conditional reads give null for all three fields when the lookup
                // succeeds but holds no components.
                midOptions.ConformityWeightCell = components?.LoadcellModel;
                midOptions.ConformityMIDType = components?.LoadcellType;
                midOptions.HMISoftwareVersion = components?.IpcAppSoftVersion;
            })
            .ConfigureAwait(false);

            return midOptions;
        }

        /// <summary>
        /// Returns one item per lane and conveyor pair, lanes outermost. For example, 2 lanes and 3
        /// conveyors give 6 items, ordered (1,1), (1,2), (1,3), (2,1), (2,2), (2,3). A count of
        /// zero or less gives an empty list.
        /// </summary>
        private static IEnumerable<MIDTestItemDto> CreateLaneConveyorList(int numberOfLanes, int numberofConveyors)
        {
            var lanesConveyorsList = new List<MIDTestItemDto>();
            // Lane and conveyor numbers start at 1, not 0, and the last value is included.
            for (int i = 1; i <= numberOfLanes; i++)
            {
                for (int j = 1; j <= numberofConveyors; j++)
                {
                    // Dynamic, static and overall states all start as NotStarted, stored by name
                    // rather than as the TestState object.
                    lanesConveyorsList.Add(new MIDTestItemDto()
                    {
                        Lane = i
                        ,
                        Conveyor = j
                        ,
                        DynamicTestsState = TestState.NotStarted.Name
                        ,
                        StaticTestsState = TestState.NotStarted.Name
                        ,
                        OverallTestsState = TestState.NotStarted.Name
                    });
                }
            }
            return lanesConveyorsList;
        }

    }
}
