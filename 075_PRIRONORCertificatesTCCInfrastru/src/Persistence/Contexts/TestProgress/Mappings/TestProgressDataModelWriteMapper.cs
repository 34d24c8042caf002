/*
 * Writes the test progress held in a TestProgressAggregate into the device records of a
 * CertificateDataModel, either a new one or one passed in by the caller. For each burette drive,
 * each DSens and the coulometer board if present, it finds the aggregate's test groups for that
 * component's id, sets the component's as-found completion flag, and rebuilds the component's
 * Tests list with one calibration for each test in those groups. A calibration already matching a
 * test's stage and run options is reused and updated in place, so fields not written here keep
 * their values. Mapping runs synchronously, and the cancellation token is not observed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Domain.TestProgress;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.BuretteDrives;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.DSenses;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Mappings
{
    public class TestProgressDataModelWriteMapper : IAsyncTypeMapper<TestProgressAggregate, CertificateDataModel>
    {
        public Task<CertificateDataModel> MapAsync(TestProgressAggregate source,
            CancellationToken cancellationToken)
        {
            return Task.FromResult(ApplyFrom(source, new CertificateDataModel()));
        }

        public Task<CertificateDataModel> MapAsync(TestProgressAggregate source,
            CertificateDataModel initial,
            CancellationToken cancellationToken)
        {
            // The caller's model is changed in place and the same instance is returned.
            return Task.FromResult(ApplyFrom(source, initial));
        }

        private static CertificateDataModel ApplyFrom(TestProgressAggregate source, CertificateDataModel dataModel)
        {
            source.ThrowIfNull(nameof(source));

            dataModel.ThrowIfNull(nameof(dataModel));
            dataModel.Devices.ThrowIfNull($"{nameof(dataModel)}.{nameof(dataModel.Devices)}");

            dataModel.Devices.BuretteDrives.ForEach(component =>
            {
                // The groups are materialised into an array, so the completion check and the Tests
                // rebuild below both read the same snapshot.
                var componentGroups = FilterGroupsByComponentId(source, component.ComponentId);

                // A component with no as-found groups, including one with no groups at all, is
                // marked completed, because All over an empty sequence is true.
                component.IsAsFoundCompleted = IsAsFoundGroupCompleted(componentGroups);

                // The old Tests list is replaced as a whole, so a calibration whose stage and run
                // options match no current test is dropped.
                component.Tests = componentGroups
                    .SelectMany(group => group.Select(t =>
                    {
                        // The whole right-hand side is built before the assignment takes place, so
                        // this lookup still searches the component's previous Tests list.
                        var processedCalibration = component.Tests.TryFindCalibration(t.Stage, t.RunOptions)
                            ?? new BuretteDriveCalibrationDataModel();

                        return GetUpdatedCalibration(processedCalibration, t);
                    }))
                    .ToReadOnlyCollection();
            });

            dataModel.Devices.DSenses.ForEach(component =>
            {
                var componentGroups = FilterGroupsByComponentId(source, component.ComponentId);

                component.IsAsFoundCompleted = IsAsFoundGroupCompleted(componentGroups);

                component.Tests = componentGroups
                    .SelectMany(group => group.Select(t =>
                    {
                        var processedCalibration = component.Tests.TryFindCalibration(t.Stage, t.RunOptions)
                            ?? new DSensCalibrationDataModel();

                        return GetUpdatedCalibration(processedCalibration, t);
                    }))
                    .ToReadOnlyCollection();
            });

            // The coulometer board is optional and is left untouched when absent, while the drive
            // and DSens lists are walked whether or not they are empty.
            if (dataModel.Devices.CoulometerBoard != null)
            {
                var cBoard = dataModel.Devices.CoulometerBoard;
                var componentGroups = FilterGroupsByComponentId(source, cBoard.ComponentId);
                cBoard.IsAsFoundCompleted = IsAsFoundGroupCompleted(componentGroups);

                cBoard.Tests = componentGroups
                    .SelectMany(group => group.Select(t =>
                    {
                        var processedCalibration = cBoard.Tests.TryFindCalibration(t.Stage, t.RunOptions)
                            ?? new CoulometerBoardCalibrationDataModel();

                        return GetUpdatedCalibration(processedCalibration, t);
                    }))
                    .ToReadOnlyCollection();
            }

            return dataModel;
        }

        private static bool IsAsFoundGroupCompleted(IEnumerable<TestGroup> componentTestGroups)
        {
            // Example: with groups AsFound completed, AsFound not completed and AsLeft not
            // completed, the AsLeft group is filtered out and the result is false.
            return componentTestGroups.Where(g => g.Stage == TestStage.AsFound).All(g => g.IsCompleted);
        }

        private static IEnumerable<TestGroup> FilterGroupsByComponentId(TestProgressAggregate source,
            Guid componentId)
        {
            source.ThrowIfNull(nameof(source));

            // Matches on the Guid inside each group's ComponentId against the data model's plain
            // Guid.
            return source.GetAllTestGroups()
                .Where(group => group.ComponentId.Value == componentId)
                .ToArray();
        }

        private static T GetUpdatedCalibration<T>(T calibrationDataModel,
            DeviceTestEntity entity)
            where T : CalibrationDataModel
        {
            // Only these four fields are written, so any other data on a reused calibration is
            // kept as it was.
            calibrationDataModel.FinishDate = entity.FinishTestDate;
            calibrationDataModel.RunOptions = entity.RunOptions.ToDataModel();
            calibrationDataModel.Stage = entity.Stage.ToDataModel();
            calibrationDataModel.State = entity.State.ToDataModel();

            return calibrationDataModel;
        }
    }
}
