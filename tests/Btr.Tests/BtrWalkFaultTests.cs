using System.Linq;
using System.Threading;
using MediatR;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

// The spec data is saved through the program's one service locator, which each fixture points at its own container.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Btr.Tests
{
    /// <summary> Faults a new user's walk through BTR met, on devices of a 200 kg balance (d 0.01 kg). </summary>
    public class BtrWalkFaultTests : IClassFixture<BtrFixture>
    {
        private readonly BtrFixture _fixture;
        private static int _nextDevice = 300;

        public BtrWalkFaultTests(BtrFixture fixture) => _fixture = fixture;

        /// <summary> A load at the capacity read above it (the display shows past Max) is read in the coarsest range; it threw. </summary>
        [Fact]
        public void A_reading_above_the_capacity_is_taken_in_the_coarsest_range()
        {
            var tests = _fixture.AddDeviceUnderTest(Interlocked.Increment(ref _nextDevice));
            tests.SetTestPoint(new BasicTestPointLoadCandidate
            {
                DeviceId = tests.Id, PointNo = 1, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(200m, null, null, null), UsedWeights = new WeightId[0] }
            });

            Assert.True(tests.SetTestPointIndication(new BasicTestPointIndicationCandidate
            {
                DeviceId = tests.Id, ReadingId = tests.AsFound[1].Indication.Id, Value = RangedNumeric.Create(200.024m, null, null, null)
            }).IsSuccess);
            Assert.Equal(200.02m, tests.AsFound[1].Indication.Value.RoundedValue);
        }

        /// <summary>
        /// What a certificate saves for the device's next certificate (its points' loads) is read by the next
        /// certificate in a new container over the same data folder; the save threw on a spec data without its
        /// specification record, and was only logged.
        /// </summary>
        [Fact]
        public void The_next_certificate_of_a_device_starts_with_the_loads_its_last_certificate_saved()
        {
            using var first = new BtrFixture();
            Create(first, "TECH-001-121326-BTRM");
            var device = DeviceId.Create(6001).Value;
            Send(first, new SetNumberOfPointsCommand(device, 2));
            foreach (var (point, load) in new[] { (1, 50m), (2, 150m) })
                Send(first, new SetBasicTestPointTestLoadCommand
                {
                    TestLoad = new BasicTestPointLoadCandidate { DeviceId = device, PointNo = point, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(load, null, null, null) } }
                });
            first.Container.Resolve<PRIRONOR.Certificates.BTR.Domain.Repositories.ICertificateSpecDataRepository>().SaveSpecificationData(device, default).GetAwaiter().GetResult();

            using var next = new BtrFixture(first.DataFolder);
            Create(next, "TECH-002-121426-BTRM");

            Assert.Equal(new decimal?[] { 50m, 150m }, Send(next, new GetBasicTestPointListQuery(device)).Value.Select(p => (decimal?)p.Value.TestLoad.TestLoad.OriginalValue));
        }

        /// <summary>
        /// A certificate finished with a point that has no load (a second point planned, only the first loaded) saves
        /// that point without a load; the device's next certificate, in a new container over the same data folder,
        /// starts with the first point's load and the second point empty (its create threw on the point without a load).
        /// </summary>
        [Fact]
        public void The_next_certificate_of_a_device_starts_after_a_certificate_with_a_point_without_a_load()
        {
            using var first = new BtrFixture();
            Create(first, "TECH-001-121326-BTRM");
            var device = DeviceId.Create(6001).Value;
            Send(first, new SetNumberOfPointsCommand(device, 2));
            Send(first, new SetBasicTestPointTestLoadCommand
            {
                TestLoad = new BasicTestPointLoadCandidate { DeviceId = device, PointNo = 1, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(50m, null, null, null) } }
            });
            first.Container.Resolve<PRIRONOR.Certificates.BTR.Domain.Repositories.ICertificateSpecDataRepository>().SaveSpecificationData(device, default).GetAwaiter().GetResult();

            using var next = new BtrFixture(first.DataFolder);
            Create(next, "TECH-002-121426-BTRM");

            var test = next.Container.Resolve<PRIRONOR.Certificates.BTR.Domain.Repositories.IDeviceTestsRepository>().GetDeviceTest(device, default).GetAwaiter().GetResult().Value;
            Assert.Equal(new decimal?[] { 50m, null }, test.AsFound.Points.Values.OrderBy(p => p.Id.PointNo).Select(p => p.TestLoad?.TestLoadValue.OriginalValue));
        }

        private static void Create(BtrFixture fixture, string id) => Assert.True(Send(fixture, new NorreRo.Engine.Application.Commands.CreateCertificateCommand
        {
            CreateCertificateData = new NorreRo.Engine.Application.Commands.CreateCertificateCandidate
            {
                CertificateId = id, CertificateCode = "BTRM", ServiceProvider = "SP",
                ArmDevice = new PRIRONOR.Certificates.Common.ArmService.Device
                {
                    Id = 6001, CustomerId = 8, ModelType = "Balance", ModelName = "ICS", SerialNumber = "N-1",
                    Customer = new PRIRONOR.Certificates.Common.ArmService.Customer { Id = 8, Name = "Customer" },
                    DeviceConfigurationWeighingData = new PRIRONOR.Certificates.Common.ArmService.DeviceConfigurationWeighing
                    {
                        Ranges = 1, Capacity1 = 200m, D1 = 0.01m, E1 = 0.1m, UnitOfMeasure = "kg", InstrumentType = "SR"
                    }
                }
            }
        }).IsSuccess);

        private static T Send<T>(BtrFixture fixture, IRequest<T> request) => fixture.Container.Resolve<IMediator>().Send(request).GetAwaiter().GetResult();
    }
}
