using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Commands;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetMIDOptions;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Domain.Services;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The MID screen saves its options and reads them back; a completed dynamic repeatability test
    /// locks the tare value. The device weighs up to 1000 g.
    /// </summary>
    public class MIDOptionsTests
    {
        /// <summary> The certificate's device and its stored MID options. </summary>
        private sealed class Certificate : IInterceptor
        {
            public MIDOptions Mid;

            private static Task<Result<T, IValidationState>> Ok<T>(T value) => Task.FromResult(Result.Success<T, IValidationState>(value));

            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name switch
            {
                nameof(ICertificateReadModelRepository.GetDeviceSettingsReadModel) => Ok(new DeviceSettingsReadModel
                {
                    MassUnitOfMeasure = "Gram", AutomaticDeviceType = "Checkweigher", NumberOfLanes = 1,
                    Conveyors = new[] { new ConveyorDefaultsReadModel { Number = 1, Ranges = new[] { new RangeDefaultsReadModel { Number = 1, Capacity = 1000m, DValue = 0.1m, EValue = 0.1m } } } }
                }),
                nameof(IMIDOptionsRepository.GetAsync) when invocation.Method.ReturnType == typeof(Task<Result<MIDOptions, IValidationState>>) => Ok(Mid),
                nameof(IMIDOptionsRepository.GetAsync) => Ok<AdditionalEquipmentSet>(null),
                nameof(IMIDOptionsRepository.AddOrUpdateAsync) => Store((MIDOptions)invocation.Arguments[0]),
                _ => null
            };

            private Task<Result<Unit, IValidationState>> Store(MIDOptions mid)
            {
                Mid = mid;
                return Ok(Unit.Value);
            }
        }

        private static IMediator MediatorOver(Certificate certificate)
        {
            Container = ApplicationHost.Container(new[]
            {
                ApplicationHost.Answered<ICertificateReadModelRepository>(certificate),
                ApplicationHost.Answered<IMIDOptionsRepository>(certificate),
                ApplicationHost.Answered<IAdditionalEquipmentSetRepository>(certificate),
                ApplicationHost.Answered<IAwiccSpecDataService>(certificate),
                ApplicationHost.Answered<INAWIControlInstrumentSetupRepository>(certificate),
                Component.For<IDependencyProvider>().AsFactory()
            }, new PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller(), new DomainInstaller());
            return Container.Resolve<IMediator>();
        }

        private static IWindsorContainer Container;

        private static MIDOptionsDto Options(decimal tare) => new()
        {
            Conformity = new MiDConformityDto { ApprovalNumber = "T1234", PowerSupply = "230 V", Frequency = "50", TemperatureLimit = "-10 / +40", TareValue = tare },
            Verifications = new MIDOptionsVerificationsDto
            {
                BeltSpeedOk = "Right", PlatformDimensionOk = "Right", OverloadTest = "Wrong",
                InitialZeroSetting = "Right", AutomaticZeroSetting = "Right", SemiAutomaticZeroSetting = "Right", InstrumentSealed = true
            },
            Software = new MIDSoftwareDto { SortwareVersionHMI = "2.1" }
        };

        [Fact]
        public void Saved_options_read_back_and_a_completed_repeatability_test_locks_their_tare()
        {
            var certificate = new Certificate();
            var mediator = MediatorOver(certificate);

            Assert.True(mediator.Send(new AddOrUpdateMIDOptionsCommand(Options(100m))).GetAwaiter().GetResult().IsSuccess);
            mediator.Publish(new DynamicRepeatabilityCompletedEvent()).GetAwaiter().GetResult();
            var read = mediator.Send(new GetMIDOptionsQuery()).GetAwaiter().GetResult().Value;

            Assert.Equal(("T1234", "50", "-10 / +40", 100m, true), (read.Conformity.ApprovalNumber, read.Conformity.Frequency, read.Conformity.TemperatureLimit, read.Conformity.TareValue, read.Conformity.TareValueInUse));
            Assert.Equal(("Wrong", true, "2.1"), (read.Verifications.OverloadTest, read.Verifications.InstrumentSealed, read.Software.SortwareVersionHMI));
            Assert.True(mediator.Send(new AddOrUpdateMIDOptionsCommand(Options(90m))).GetAwaiter().GetResult().IsFailure);
            Assert.Equal(100m, certificate.Mid.Conformity.TareValue);
        }

        [Fact]
        public void The_screens_validation_refuses_a_tare_above_the_devices_capacity_and_an_answer_other_than_right_or_wrong()
        {
            MediatorOver(new Certificate());
            var validator = Container.Resolve<IDataValidator<MIDOptionsDto>>();

            Assert.True(validator.ValidateAsync(Options(1000m), CancellationToken.None).GetAwaiter().GetResult().IsSuccess);
            var refused = validator.ValidateAsync(Options(1000.1m), CancellationToken.None).GetAwaiter().GetResult();
            Assert.Equal(new[] { "ValueGreaterThenMaxDeviceCapacity" }, refused.Error.ToErrors().Select(e => e.ErrorCode));

            var unanswered = Options(10m);
            unanswered.Verifications.OverloadTest = "Maybe";
            Assert.True(validator.ValidateAsync(unanswered, CancellationToken.None).GetAwaiter().GetResult().IsFailure);
        }
    }
}
