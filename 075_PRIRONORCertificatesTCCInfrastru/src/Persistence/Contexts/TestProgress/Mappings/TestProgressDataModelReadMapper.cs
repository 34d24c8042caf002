/*
 * Rebuilds a test-progress aggregate from a stored certificate data model by collecting test
 * groups from every device type and feeding them, with the validated certificate id, into the
 * aggregate's factory. Burette drives and DSenses contribute groups per device, while the single
 * coulometer board contributes only when present. Each device's tests are split by stage into one
 * group apiece, and every test and group carries resume data: its stored state, its finish date
 * and the device's as-found completion flag. Failures come back as null rather than exceptions,
 * and are logged when the aggregate itself cannot be created.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.TestProgress;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using Castle.Core.Logging;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;
using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Extensions;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Mappings
{
    public partial class TestProgressDataModelReadMapper
        : DataModelReader<CertificateDataModel, TestProgressAggregate>
    {
        #region Internal Fields

        /// <summary>
        /// Used only to report a certificate whose aggregate could not be built.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Checks the raw stored id before the aggregate is created.
        /// </summary>
        private readonly ICertificateIdValidator _certificateIdValidator;
        private readonly IMachineTimeProvider _timeProvider;

        #endregion

        #region Constructors

        /// <inheritdoc />
        public TestProgressDataModelReadMapper(ICertificateIdValidator certificateIdValidator, IMachineTimeProvider timeProvider, ILogger logger)
        {
            _logger = logger.ThrowIfNull(nameof(logger));
            _certificateIdValidator = certificateIdValidator.ThrowIfNull(nameof(certificateIdValidator));
            _timeProvider = timeProvider.ThrowIfNull(nameof(timeProvider));

        }
        #endregion

        /// <summary>
        /// Rebuilds the test progress from the tests stored with each device, each test with its
        /// stored state and finish date; a certificate stored before its tests were planned has none.
        /// </summary>
        public override TestProgressAggregate Read(CertificateDataModel source)
        {
            // The device getters below build deferred sequences, so the mapping work runs inside
            // ToArray and is done only once.
            source.ThrowIfNull(nameof(source));
            var groups = GetBuretteDriveTestCandidates(source)
                .Concat(GetDSensTestCandidates(source))
                .Concat(GetCoulometerBoardTestCandidates(source))
                .ToArray();
            // A certificate stored before any tests were planned has no groups and yields null,
            // not an empty aggregate.
            if (groups.Length == 0)
            {
                return null;
            }

            // The id check and the aggregate creation are chained with Bind, so a rejected id
            // skips creation and both failure paths reach the same log-and-return-null branch.
            var read = CertificateId.Create(source.Id, _certificateIdValidator)
                .Bind(id => TestProgressAggregate.Create(new CreateTestProgressCandidate(id, groups), _timeProvider));
            if (read.IsFailure)
            {
                _logger.Error($"The test progress of the stored certificate {source.Id} could not be read.");
                return null;
            }

            return read.Value;
        }

        /// <summary>
        /// One stage of a device's tests, each test resumed with its stored state and finish date.
        /// </summary>
        private static CreateTestGroupCandidate MapGroupTest(Guid compId, ComponentTypeDataModel compType,
            bool isAsFoundCompleted, TestStageDataModel stage, IEnumerable<CalibrationDataModel> tests)
        {
            // The resume data marks each test as already started, so the aggregate takes its state
            // and finish date from storage instead of treating it as new.
            var componentId = ComponentId.Create(compId).Value;
            var componentType = compType.FromDataModel();
            var testStage = stage.FromDataModel();
            return new CreateTestGroupCandidate(componentId, componentType, testStage,
                tests.Select(t => new CreateTestCandidate(componentId, componentType, testStage,
                        t.RunOptions.FromDataModel(),
                        Maybe<ResumeTestDataCandidate>.From(new ResumeTestDataCandidate(t.State.FromDataModel(), t.FinishDate))))
                    .ToArray(),
                Maybe<ResumeTestGroupDataCandidate>.From(new ResumeTestGroupDataCandidate(isAsFoundCompleted)));
        }

        #region Methods for Getting Candidate to Create TestGroup


        private IEnumerable<CreateTestGroupCandidate> GetBuretteDriveTestCandidates(
            CertificateDataModel source
        )
        {
            source.ThrowIfNull(nameof(source));
            source.Devices.ThrowIfNull("source.Devices");
            // SelectMany flattens the stage groups of all burette drives into one sequence,
            // ordered by drive and then by stage.
            return source.Devices.BuretteDrives.SelectMany(device =>
                    MapGroupTests(device.ComponentId, device.ComponentType,
                        device.IsAsFoundCompleted, device.Tests));
        }

        private IEnumerable<CreateTestGroupCandidate> GetDSensTestCandidates(
            CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));
            source.Devices.ThrowIfNull("source.Devices");
            return source.Devices.DSenses.SelectMany(device =>
                    MapGroupTests(device.ComponentId, device.ComponentType, device.IsAsFoundCompleted,
                        device.Tests));
        }

        private IEnumerable<CreateTestGroupCandidate> GetCoulometerBoardTestCandidates(
            CertificateDataModel source
        )
        {
            source.ThrowIfNull(nameof(source));
            source.Devices.ThrowIfNull("source.Devices");
            // The coulometer board is a single optional device rather than a collection, so a
            // missing board contributes an empty sequence instead of failing.
            var coulometerBoard = source.Devices.CoulometerBoard;
            return coulometerBoard == null
                ? Array.Empty<CreateTestGroupCandidate>()
                : MapGroupTests(coulometerBoard.ComponentId, coulometerBoard.ComponentType,
                    coulometerBoard.IsAsFoundCompleted, coulometerBoard.Tests);
        }


        private IEnumerable<CreateTestGroupCandidate> MapGroupTests(Guid compId,
            ComponentTypeDataModel compType, bool isAsFoundCompleted,
            IReadOnlyCollection<CalibrationDataModel> tests)
        {
            tests.ThrowIfNull(nameof(tests));
            // GroupBy keeps stages in the order they first appear: tests stored as stages A, B, A
            // give two groups, A holding two tests and B holding one.
            return tests.GroupBy(t => t.Stage).Select(testGroup =>
                MapGroupTest(compId, compType, isAsFoundCompleted, testGroup.Key, testGroup));
        }
        #endregion
    }
}
