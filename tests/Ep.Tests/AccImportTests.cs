using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Windsor;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.EP.Services.AccImport;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Documents;
using Xunit;
using ImportCommand = NorreRo.Common.Application.ImportCertificate.Commands.SetImportedCertificateIdCommand;

namespace Ep.Tests
{
    /// <summary>
    /// The EP module as the program joins it, with the document repository the host installs, an EP certificate for
    /// the 6 kg balance, and ACC certificates of that balance saved as the classic ACC screens save them (the
    /// certificate's own XML) and listed in the document repository.
    /// </summary>
    public sealed class AccImportFixture : IDisposable
    {
        private readonly EpFixture _ep = new EpFixture();
        private readonly List<CertificateDocumentInfo> _documents = new List<CertificateDocumentInfo>();
        private bool _created;

        public AccImportFixture()
        {
            PRIRONOR.TD.Contracts.Windsor.WindsorClientInstallers.InstallDocumentRepositoryServiceClient(Container);
        }

        public IWindsorContainer Container => _ep.Container;

        public async Task EnsureEpCertificate(IMediator mediator)
        {
            if (_created)
                return;
            var result = await mediator.Send(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate
                {
                    CertificateId = "TECH-005-121326-EP", CertificateCode = "EP", ServiceProvider = "SP", ServiceOrder = "SO-5",
                    ArmDevice = CertificateJobTests.Balance()
                }
            });
            Assert.True(result.IsSuccess);
            _created = true;
        }

        /// <summary> Saves the ACC certificate as the classic screens do (its XML, to {id}.xml) and lists it. </summary>
        public string Save(AccCertificate certificate)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Container.Resolve<DataFolder>().Path, "ACC")).FullName;
            var path = Path.Combine(folder, certificate.CertificateId + ".xml");
            // The XML the certificate's Serialize writes (its serializer factory wants a pre-generated serializers
            // assembly, which this build has not).
            using (var writer = new System.Xml.XmlTextWriter(path, System.Text.Encoding.UTF8))
                new System.Xml.Serialization.XmlSerializer(typeof(AccCertificate)).Serialize(writer, certificate);
            _documents.Add(new CertificateDocumentInfo
            {
                CertificateId = certificate.CertificateId, Status = ServiceDocumentStatus.Finished, ModifiedDate = DateTime.UtcNow,
                FilesInfo = new CertificateDocumentFilesInfo { MainDataFilePath = path },
                DeviceInfo = new ServiceDocumentDeviceInfo { Id = 42, ModelName = "XPE205", SerialNumber = "SN-1" }
            });
            Container.Resolve<DataFolder>().WriteList("documents.xml", "Documents", _documents.ToArray());
            return path;
        }

        public void Dispose() => _ep.Dispose();
    }

    public class AccImportTests : IClassFixture<AccImportFixture>
    {
        private readonly AccImportFixture _fixture;
        private readonly IMediator _mediator;

        public AccImportTests(AccImportFixture fixture)
        {
            _fixture = fixture;
            _mediator = fixture.Container.Resolve<IMediator>();
        }

        private static NumberDisplay Value(double value, string format = "F1") => new NumberDisplay(value, format);

        private static WeightEquipment.Detail Weight(int order, double nominal, string description = null) =>
            new WeightEquipment.Detail(nominal) { Order = order, NominalUom = "g", Description = description, Conventional = Value(nominal + 0.001, "F3"), Uncertainty = Value(0.01, "F2"), Tolerance = Value(0.03, "F2") };

        /// <summary> Weight set WS-1 as the ACC certificate holds it, with only the given weights (all of them by default). </summary>
        private static WeightEquipment WeightSet(params WeightEquipment.Detail[] weights) => new WeightEquipment
        {
            EquipmentNumber = "WS-1", WeightSetType = "OIML", WeightSystem = "Metric", Class = "F1", CertificateNumber = "CAL-1",
            CalibrationLab = "Lab", Description1 = "Set", IsPrimary = true, DateOfIssue = new DateTime(2026, 1, 5), CalibrationDue = new DateTime(2027, 1, 5),
            Details = (weights.Length > 0 ? weights : new[] { Weight(1, 2000), Weight(2, 1000), Weight(3, 1000, "1000*"), Weight(4, 500) }).ToList()
        };

        /// <summary>
        /// An ACC certificate of the balance: a repeatability test at 2 kg (ten as-found readings), an eccentricity test
        /// at 2 kg on a round platform (five positions) and an error of indication test at 1, 2 and 3 kg (the 2 kg
        /// load of both 1 kg weights).
        /// </summary>
        private static AccCertificate AccCertificate(string certificateId, bool decreasingMeasurements = false)
        {
            var numberFormat = Extensions.NumberFormatBase;
            var certificate = new AccCertificate();
            Extensions.NumberFormatBase = numberFormat;
            certificate.CertificateId = certificateId;
            certificate.Complete = true;
            certificate.UseCmv = true;
            certificate.SmallestNetWeight = Value(200);
            certificate.SelectedWeights = new List<WeightEquipment> { WeightSet() };
            certificate.ErrorOfIndicationOptions.PerformDecreasingMeasurements = decreasingMeasurements;

            var repeatability = new RepeatabilityTest { TestLoad = Value(2000), Cmv = Value(2000.001, "F3"), WeightsSelectedForTest = new List<WeightEquipment> { WeightSet(Weight(1, 2000)) } };
            for (var i = 0; i < 10; i++)
                repeatability.Readings.Add(new RepeatabilityReading { TestPoint = i + 1, AsFound = new RepeatabilityReadingPoint { Value = Value(2000 + (i % 2) * 0.1) } });
            certificate.Repeatability.Tests.Add(repeatability);

            var eccentricity = new EccentricityTest
            {
                PlatterShape = "Round", LoadReceptorLoation = LoadReceptorLocation.Bottom, TestLoad = Value(2000), Cmv = Value(2000.001, "F3"),
                WeightsSelectedForTest = new List<WeightEquipment> { WeightSet(Weight(1, 2000)) }
            };
            for (var i = 1; i <= 5; i++)
                eccentricity.Readings.Add(new EccentricityReading { TestPoint = i, AsFound = new EccentricityReadingPoint { Value = Value(2000 + i * 0.1) } });
            certificate.Eccentricity.Tests.Add(eccentricity);

            var errorOfIndication = new ErrorOfIndicationTest();
            errorOfIndication.Readings.Add(Point(1, 1000, Weight(2, 1000)));
            errorOfIndication.Readings.Add(Point(2, 2000, Weight(2, 1000), Weight(3, 1000, "1000*")));
            errorOfIndication.Readings.Add(Point(3, 3000, Weight(1, 2000), Weight(2, 1000)));
            certificate.ErrorOfIndication.Tests.Add(errorOfIndication);
            return certificate;
        }

        private static ErrorOfIndicationReading Point(int testPoint, double load, params WeightEquipment.Detail[] weights) => new ErrorOfIndicationReading
        {
            TestPoint = testPoint, TestLoad = Value(load), Cmv = Value(load + 0.001, "F3"),
            AsFound = new ErrorOfIndicationReadingPoint { Value = Value(load + 0.1) },
            WeightsSelectedForTest = new List<WeightEquipment> { WeightSet(weights) }
        };

        /// <summary>
        /// The technician picks a finished ACC certificate of the balance on the EP import screen, which lists it with
        /// no objection of the import's reviewers: its weight sets
        /// come into the EP certificate with its CMV use, the as-found method selection offers the ACC certificate's
        /// tests, set up from its readings, test loads and weights, ahead of the specification's, and the imported
        /// linearity test, once taken, shows its points on the linearity screen.
        /// </summary>
        [Fact]
        public async Task An_ACC_certificate_s_tests_are_offered_as_imported_setups_of_the_EP_certificate()
        {
            await _fixture.EnsureEpCertificate(_mediator);
            var acc = AccCertificate("TECH-002-121326-ACC");
            var path = _fixture.Save(acc);

            // The import screen lists the balance's ACC certificates with the reviewers' opinions: this one has none.
            var importable = (await _mediator.Send(new NorreRo.Common.Application.CertificatesImport.Queries.GetImportableCertificatesQuery(DateTime.UtcNow.AddDays(-30)))).Value;
            var listed = Assert.Single(importable, c => c.CertificateId == acc.CertificateId);
            Assert.Equal(path, listed.DataFilePath);
            Assert.Empty(listed.Opinions);

            await _mediator.Send(new ImportCommand { ImportedCertificateId = acc.CertificateId, CertificateDataFilePath = listed.DataFilePath });
            var setups = await _mediator.Send(new GetTestSetupsQuery { Stage = CertificateStage.AsFound });

            var repeatability = Assert.Single(setups.Repeatability.AvailableTests, t => t.Value.Source == TestSource.Import).Value;
            Assert.Equal(acc.Repeatability.Tests[0].RepeatabilityGraph.TestId, repeatability.Id);
            Assert.Equal(acc.CertificateId, repeatability.CertificateId);
            Assert.Equal(10, repeatability.Point.Readings.Count);
            Assert.Equal(2000.1m, repeatability.Point.Readings[1].Value.OriginalValue);
            Assert.Equal(200m, repeatability.Point.SmallestNetWeight.Value.OriginalValue);
            Assert.Equal(2000.001m, repeatability.Point.TestLoad.Cmv.Value.OriginalValue);
            var repeatabilityWeight = Assert.Single(repeatability.Point.TestLoad.UsedWeights);
            Assert.Equal("WS-1", repeatabilityWeight.WeightSetNumber.Value);
            Assert.Equal(1, repeatabilityWeight.WeightNo);

            var eccentricity = Assert.Single(setups.Eccentricity.AvailableTests).Value;
            Assert.Equal(TestSource.Import, eccentricity.Source);
            Assert.Equal(acc.Eccentricity.Tests[0].EccentricityGraph.TestId, eccentricity.Id);
            Assert.Equal(PRIRONOR.Certificates.Shared.Enums.PlatformShape.Round, eccentricity.Shape);
            Assert.Equal(Position.Front, eccentricity.LoadReceptor);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, eccentricity.Point.Readings.Select(r => r.PlatterLoc));
            Assert.Equal(2000.5m, eccentricity.Point.Readings[4].Value.OriginalValue);

            var linearity = Assert.Single(setups.Linearity.AvailableTests).Value;
            Assert.Equal(TestSource.Import, linearity.Source);
            Assert.Equal(acc.EoiGraph.TestId, linearity.Id);
            Assert.Equal(new[] { 1000m, 2000m, 3000m }, linearity.Points.Select(p => p.TestLoad.TestLoad.OriginalValue));
            Assert.Equal(new[] { 1000.1m, 2000.1m, 3000.1m }, linearity.Points.Select(p => p.Reading.Value.OriginalValue));
            // The 2 kg load of both 1 kg weights takes each of them once.
            Assert.Equal(new[] { 2, 3 }, linearity.Points[1].TestLoad.UsedWeights.Select(w => w.WeightNo));

            var sensitivity = Assert.Single(setups.Sensitivity.AvailableTests).Value;
            Assert.Equal(3000m, sensitivity.Point.TestLoad.TestLoad.OriginalValue);

            // The weight sets screen: the imported sets decide the CMV use, which the ACC certificate used.
            var cmv = await _mediator.Send(new GetPharmaCmvConfigurationQuery { WeightSets = new WeightSetDto[0] });
            Assert.True(cmv.Value.UseCmv.Value);
            Assert.True(cmv.Value.UseCmv.Locked);

            // The technician takes the imported tests; the linearity screen shows the imported points.
            await _mediator.Send(new SetTestMethodsCommand { Stage = CertificateStage.AsFound, ExecuteRepeatability = true, RepeatabilityTests = new[] { repeatability }, ExecuteEccentricity = true, EccentricityTest = eccentricity, ExecuteLinearity = true, LinearityTest = linearity });
            // The imported repeatability and eccentricity tests come with their readings, so they are finished as they are.
            var repeatabilityId = TestId.Create(repeatability.Id, CertificateStage.AsFound).Value;
            await _mediator.Send(new SetupRepeatabilityTestCommand { TestId = repeatabilityId });
            Assert.True((await _mediator.Send(new FinishRepeatabilityTestCommand { Test = new FinishRepeatabilityTestCandidate { TestId = repeatabilityId } })).IsSuccess);
            await _mediator.Send(new SetupEccentricityTestCommand { Stage = CertificateStage.AsFound });
            Assert.True((await _mediator.Send(new FinishEccentricityTestCommand { Test = new FinishEccentricityTestCandidate { TestId = TestId.Create(eccentricity.Id, CertificateStage.AsFound).Value } })).IsSuccess);
            await _mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsFound });
            var linearityId = (await _mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;
            var points = await _mediator.Send(new GetLinearityTestPointsQuery { Id = linearityId });
            Assert.All(points, p => Assert.Equal(TestSource.Import, p.Source));
            Assert.Equal(new[] { 1000m, 2000m, 3000m }, points.Select(p => p.TestLoad.TestLoad.OriginalValue).OrderBy(v => v));
        }

        /// <summary>
        /// The import's validators: a certificate of the substitution method gives no tests (and the import screen
        /// lists it with an objection); with decreasing
        /// measurements, an error of indication test with a decreasing point is refused while its other tests stay;
        /// an error of indication test of more than ten points is refused.
        /// </summary>
        [Fact]
        public async Task The_import_refuses_the_tests_its_validators_reject()
        {
            await _fixture.EnsureEpCertificate(_mediator);
            var service = _fixture.Container.Resolve<IAccImportService>();

            var substitution = AccCertificate("TECH-003-121326-ACC");
            substitution.UseSubstitutionMethod = true;
            _fixture.Save(substitution);
            var none = await service.CheckTestSetups(substitution.CertificateId, CertificateStage.AsFound, CancellationToken.None);
            Assert.Empty(none.RepeatabilityTests);
            Assert.Empty(none.EccentricityTests);
            Assert.Empty(none.LinearityTests);
            // The import screen lists it with the reviewers' objection (no valid tests).
            var importable = (await _mediator.Send(new NorreRo.Common.Application.CertificatesImport.Queries.GetImportableCertificatesQuery(DateTime.UtcNow.AddDays(-30)))).Value;
            Assert.NotEmpty(Assert.Single(importable, c => c.CertificateId == substitution.CertificateId).Opinions);

            var decreasing = AccCertificate("TECH-004-121326-ACC", decreasingMeasurements: true);
            decreasing.ErrorOfIndication.Tests[0].Readings[2].IsDecreasing = true;
            _fixture.Save(decreasing);
            var withoutLinearity = await service.CheckTestSetups(decreasing.CertificateId, CertificateStage.AsFound, CancellationToken.None);
            Assert.Empty(withoutLinearity.LinearityTests);
            Assert.Empty(withoutLinearity.SensitivityTests);
            Assert.Single(withoutLinearity.RepeatabilityTests);

            var tooManyPoints = AccCertificate("TECH-006-121326-ACC");
            for (var i = 4; i <= 11; i++)
                tooManyPoints.ErrorOfIndication.Tests[0].Readings.Add(Point(i, 500 * i, Weight(4, 500)));
            _fixture.Save(tooManyPoints);
            var refused = await service.CheckTestSetups(tooManyPoints.CertificateId, CertificateStage.AsFound, CancellationToken.None);
            Assert.Empty(refused.LinearityTests);
            Assert.Single(refused.EccentricityTests);
        }
    }
}
