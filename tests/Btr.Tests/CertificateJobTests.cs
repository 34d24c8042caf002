using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;
using PRIRONOR.Certificates.BTR.Application.WeightSets.Commands;
using PRIRONOR.Certificates.BTR.Application.WeightSets.Queries;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Candidates;
using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;
using ArmDevice = PRIRONOR.Certificates.Common.ArmService.Device;

namespace Btr.Tests
{
    public class CertificateJobTests : IClassFixture<BtrFixture>
    {
        private readonly BtrFixture _fixture;
        private IMediator Mediator => _fixture.Container.Resolve<IMediator>();

        public CertificateJobTests(BtrFixture fixture) => _fixture = fixture;

        private static readonly DeviceId Device = DeviceId.Create(4711).Value;

        private static readonly WeightId Weight = WeightId.Create("WS-1", 100000m, 1).Value;

        private static T Ok<T>(Result<T, IValidationState> result)
        {
            Assert.True(result.IsSuccess, result.IsFailure ? string.Join("; ", result.Error.ToErrors().Select(e => e.PropertyName + ": " + e.ErrorMessage)) : null);
            return result.Value;
        }

        /// <summary>
        /// The BTR job through the module's mediator: a certificate for a balance (200 kg, d 0.01 kg), a weight set chosen
        /// for it, percent error on, a 100 kg load on point 1 read as 100.05 kg as found and 100.01 kg as left; the readings
        /// give 0.05 % and 0.01 %, the test is open until it finishes, and the stored certificate holds the device with its readings.
        /// </summary>
        [Fact]
        public void A_certificate_for_a_device_records_readings_gives_their_percent_error_and_stores_them()
        {
            Ok(Send(new NorreRo.Engine.Application.Commands.CreateCertificateCommand
            {
                CreateCertificateData = new NorreRo.Engine.Application.Commands.CreateCertificateCandidate
                {
                    CertificateId = "TECH-001-121326-BTRM", CertificateCode = "BTRM", ServiceOrder = "SO-1", ServiceProvider = "SP",
                    ArmDevice = new ArmDevice
                    {
                        Id = Device.Value, CustomerId = 7, ModelType = "Balance", ModelName = "XS205", SerialNumber = "SN-1",
                        Customer = new PRIRONOR.Certificates.Common.ArmService.Customer { Id = 7, Name = "Customer", Address1 = "Street 1", Contact = "Ann" },
                        DeviceConfigurationWeighingData = new PRIRONOR.Certificates.Common.ArmService.DeviceConfigurationWeighing
                        {
                            Ranges = 1, Capacity1 = 200m, D1 = 0.01m, E1 = 0.1m, UnitOfMeasure = "kg", InstrumentType = "SR"
                        }
                    }
                }
            }));
            Ok(Send(new SetDeviceSelectedWeightSetsCommand
            {
                WeightSets = new DeviceWeightSetsCandidate
                {
                    DeviceId = Device, UseCmv = false,
                    WeightSets = new[] { new WeightSetDto { WeightSetNumber = "WS-1", Items = new[] { new WeightSetItemDto { WeightId = Weight, NominalInGrams = 100000m, NominalInUoM = 100m, NominalUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure.Kilogram } }, Class = WeightSetClass.F1, Type = PRIRONOR.Certificates.Common.Models.WeightSetType.OIML, WeightSystem = PRIRONOR.Certificates.Common.Models.WeightSystem.Metric } }
                }
            }));
            Ok(Send(new SetInternalMemoCommand { Memo = new MemoCandidate { InternalMemo = "Gate 3" } }));
            Ok(Send(new SetDeviceTestConditionsCommand(new BasicTestConditionsCandidate { UsePercentError = true })));
            var point = Ok(Send(new GetBasicTestPointListQuery(Device))).Single().Value.PointId;
            Ok(Send(new SetBasicTestPointTestLoadCommand
            {
                TestLoad = new BasicTestPointLoadCandidate { DeviceId = Device, PointNo = 1, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(100m, null, null, null), UsedWeights = new[] { Weight } } }
            }));
            Read(point.TestId.Id, CertificateStage.AsFound, 100.05m);
            Read(point.TestId.Id, CertificateStage.AsLeft, 100.01m);

            var result = Ok(Send(new GetBasicTestIndicationsQuery(Device))).Single();
            Assert.Equal("WS-1", Assert.Single(Ok(Send(new GetDeviceSelectedWeightSetsQuery { DeviceId = Device })).WeightSets.Value).WeightSetNumber);
            Assert.Equal(TestState.Open, Ok(Send(new GetBasicTestStateQuery(Device))));
            Ok(Send(new FinishBasicTestCommand { Finish = new BasicTestFinishCandidate { DeviceId = Device } }));
            var stored = _fixture.Container.Resolve<IStorageRegistry>().GetRegisteredResolvers<BtrCertificateStorage>().Single()
                .Get(default).GetAwaiter().GetResult();

            Assert.Equal(100.05m, result.AsFound.Value.Value.RoundedValue);
            Assert.Equal(0.05m, result.AsFound.PercentError.Value.RoundedValue);
            Assert.Equal(0.01m, result.AsLeft.PercentError.Value.RoundedValue);
            Assert.Equal(TestState.Finished, Ok(Send(new GetBasicTestStateQuery(Device))));
            Assert.True(Ok(Send(new GetDeviceSelectedWeightSetsQuery { DeviceId = Device })).WeightSets.Locked);
            Assert.Equal(PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure.Kilogram, Ok(Send(new GetDeviceUnitOfMeasureQuery(Device))));
            Assert.Equal("Gate 3", Ok(Send(new GetCustomerInternalMemoQuery())).Value);
            Assert.Equal("TECH-001-121326-BTRM", stored.CertificateId);
            var device = Assert.Single(stored.Devices);
            Assert.Equal(Device.Value, device.DeviceId);
            Assert.Equal("WS-1", Assert.Single(device.Tests.SelectedWeightSets).EquipNo);
            Assert.Equal(100.05m, Assert.Single(device.Tests.Test.Points).AsFound.Value);
            Assert.Equal("WS-1", Assert.Single(Assert.Single(device.Tests.Test.Points).Load.UsedWeightIds).EquipNo);
        }

        private void Read(System.Guid testId, CertificateStage stage, decimal value) =>
            Ok(Send(new SetBasicTestReadingCommand
            {
                Reading = new BasicTestPointIndicationCandidate
                {
                    DeviceId = Device,
                    ReadingId = TestReadingId.Create(TestPointId.Create(TestId.Create(testId, stage).Value, 1).Value, 1).Value,
                    Value = RangedNumeric.Create(value, null, null, null)
                }
            }));

        private TResponse Send<TResponse>(IRequest<TResponse> request) => Mediator.Send(request).GetAwaiter().GetResult();
    }
}
