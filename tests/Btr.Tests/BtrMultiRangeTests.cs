using System;
using System.Linq;
using System.Threading;
using MediatR;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;
using PRIRONOR.Certificates.BTR.Persistence.Models.Device;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Btr.Tests
{
    /// <summary>
    /// A new balance of two ranges (0–6 kg d 0.1 g, 6–15 kg d 1 g) as its registry record names it, its certificate
    /// file read back by a new container. The file named the instrument type by the TD enum's member name, which for
    /// the registry's MI, MR, SR and WC (Undefined, PowerMeter, PowerSensor, ScaleReadout) is not the storage's: a
    /// multiple-range balance was filed as Analogue, and a class III record, which the storage has no name for, left
    /// the file empty.
    /// </summary>
    public sealed class BtrMultiRangeTests : IDisposable
    {
        private readonly BtrFixture _fixture = new BtrFixture();
        private static readonly DeviceId Device = DeviceId.Create(5001).Value;
        private const string Id = "TECH-001-121326-BTRM";

        public void Dispose() => _fixture.Dispose();

        private T Ok<T>(CSharpFunctionalExtensions.Result<T, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState> result)
        {
            Assert.True(result.IsSuccess, result.IsFailure ? string.Join("; ", result.Error.ToErrors().Select(e => e.ErrorCode + " " + e.PropertyName)) : null);
            return result.Value;
        }

        private T Send<T>(IRequest<T> request) => _fixture.Container.Resolve<IMediator>().Send(request).GetAwaiter().GetResult();

        /// <summary> The device's certificate with each point loaded and read as found and as left and its test finished, read back from its file. </summary>
        private WeighingDeviceStorage Filed(string instrumentType, params (decimal Load, decimal AsFound, decimal AsLeft)[] points)
        {
            Ok(Send(new NorreRo.Engine.Application.Commands.CreateCertificateCommand
            {
                CreateCertificateData = new NorreRo.Engine.Application.Commands.CreateCertificateCandidate
                {
                    CertificateId = Id, CertificateCode = "BTRM", ServiceProvider = "SP",
                    ArmDevice = new PRIRONOR.Certificates.Common.ArmService.Device
                    {
                        Id = Device.Value, CustomerId = 8, ModelType = "Balance",
                        Customer = new PRIRONOR.Certificates.Common.ArmService.Customer { Id = 8, Name = "New customer" },
                        DeviceConfigurationWeighingData = new PRIRONOR.Certificates.Common.ArmService.DeviceConfigurationWeighing
                        {
                            Ranges = 2, Capacity1 = 6m, D1 = 0.0001m, Capacity2 = 15m, D2 = 0.001m, UnitOfMeasure = "kg", InstrumentType = instrumentType
                        }
                    }
                }
            }));
            _fixture.Container.Resolve<IWorkflowStateHook>().SetState(new DeviceTestWorkflowState(Id, Device));
            Ok(Send(new SetNumberOfPointsCommand(Device, points.Length)));
            var test = Ok(Send(new PRIRONOR.Certificates.BTR.Application.BasicTest.Queries.GetBasicTestPointListQuery(Device))).First().Value.PointId.TestId.Id;
            for (var i = 0; i < points.Length; i++)
            {
                Ok(Send(new SetBasicTestPointTestLoadCommand
                {
                    TestLoad = new BasicTestPointLoadCandidate { DeviceId = Device, PointNo = i + 1, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(points[i].Load, null, null, null), UsedWeights = Array.Empty<WeightId>() } }
                }));
                foreach (var (stage, reading) in new[] { (CertificateStage.AsFound, points[i].AsFound), (CertificateStage.AsLeft, points[i].AsLeft) })
                    Ok(Send(new SetBasicTestReadingCommand
                    {
                        Reading = new BasicTestPointIndicationCandidate
                        {
                            DeviceId = Device, Value = RangedNumeric.Create(reading, null, null, null),
                            ReadingId = TestReadingId.Create(TestPointId.Create(TestId.Create(test, stage).Value, i + 1).Value, 1).Value
                        }
                    }));
            }
            Ok(Send(new FinishBasicTestCommand { Finish = new BasicTestFinishCandidate { DeviceId = Device } }));
            var location = _fixture.Container.Resolve<IStorageRegistry>().GetRegisteredResolvers<BtrCertificateStorage>().Single().GetLocation(CancellationToken.None).GetAwaiter().GetResult();
            using var next = new BtrFixture(_fixture.DataFolder);
            return Assert.Single(next.Container.Resolve<IModelStorageResolverFactory>().CreateResolver<BtrCertificateStorage>(Id, "BTRM", location, CancellationToken.None)
                .GetAwaiter().GetResult().Get(CancellationToken.None).GetAwaiter().GetResult().Devices);
        }

        /// <summary>
        /// Registered as a multiple-range instrument (MR), read as found two d under 5 kg and two d over 10 kg (as left one d
        /// over and under): each reading is filed with its own range's d, and the balance as a multiple-range instrument.
        /// </summary>
        [Fact]
        public void A_multiple_range_balance_is_filed_as_one_with_each_reading_in_its_range()
        {
            var device = Filed("MR", (5m, 4.9998m, 5.0001m), (10m, 10.002m, 9.999m));

            Assert.Equal(InstrumentType.MultipleRange, device.InstrumentType);
            Assert.Equal(new[] { ("4.9998", "5.0001", (int?)1), ("10.002", "9.999", 2) }, device.Tests.Test.Points.OrderBy(p => p.PointNumber)
                .Select(p => (p.AsFound.Display.Single().FormattedValue, p.AsLeft.Display.Single().FormattedValue, p.AsLeft.RangeNo)));
        }

        /// <summary> A class III record (no storage name) is filed, its instrument type not defined. </summary>
        [Fact]
        public void A_class_III_balance_is_filed()
        {
            Assert.Equal(InstrumentType.NotDefined, Filed("OIMLClassIII", (10m, 10.001m, 10m)).InstrumentType);
        }
    }
}
