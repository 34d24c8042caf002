using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using Castle.Windsor.Installer;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Uncertainties.Commands.CalculateUncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The final screen first sends the uncertainties command: here for a certificate with one package and a
    /// test done in As Found but no static test stored. (Reaching an at-calibration result needs a static
    /// error-of-indication, an eccentricity and a repeatability test built through their services: far more
    /// set-up than one test holds.)
    /// </summary>
    public class CalculateUncertaintiesTests
    {
        /// <summary> The stored certificate and package; every stored test list is empty. </summary>
        private sealed class Stored : IInterceptor
        {
            public InitialCertificate Certificate;
            public DynamicTestLoadDefinition Packages;
            public Uncertainty Saved;

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(IProgressRepositoryReadModel.IsAnyTestPerformed))
                {
                    invocation.ReturnValue = Task.FromResult(CertificateStage.AsFound.Equals(invocation.Arguments[0]));
                    return;
                }
                if (invocation.Arguments.Length > 0 && invocation.Arguments[0] is Uncertainty saved)
                    Saved = saved;
                var type = invocation.Method.ReturnType.GetGenericArguments()[0].GetGenericArguments()[0];
                object value = type == typeof(InitialCertificate) ? Certificate
                    : type == typeof(DynamicTestLoadDefinition) ? Packages
                    : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ReadOnlyCollection<>)
                        ? Activator.CreateInstance(type, Array.CreateInstance(type.GetGenericArguments()[0], 0))
                        : type.IsValueType ? Activator.CreateInstance(type) : null;
                invocation.ReturnValue = typeof(Stored).GetMethod(nameof(Ok), BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(type).Invoke(null, new[] { value });
            }

            private static Task<Result<T, IValidationState>> Ok<T>(T value) => Task.FromResult(Result.Success<T, IValidationState>(value));
        }

        private sealed class WithinTolerance : IToleranceValidator
        {
            public Task<Result<Unit, IValidationState>> CheckTolerance(int c, decimal net, decimal gross, System.Threading.CancellationToken t) =>
                Task.FromResult(ValidationStateBuilder.Pure());
        }

        private sealed class DefaultSettings : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        [Fact]
        public void The_final_screens_command_succeeds_and_stores_no_mean_error_or_in_use_uncertainty()
        {
            var settings = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IAwiccProjectSettings>(new DefaultSettings());
            var stored = new Stored
            {
                Certificate = InitialCertificate.Create(new CertificateCandidate
                {
                    CertificateId = "C-1", CertificateCode = "AWICC",
                    DeviceCandidate = new DeviceCandidate
                    {
                        Id = 7, AutomaticWeighingType = "Checkweigher", MassUnitOfMeasure = "Gram", NumberOfLanes = 1,
                        SpeedUnitOfMeasure = "MetersPerMinute", LengthUnitOfMeasure = "Millimeter", DisplayMode = "Normal"
                    }
                }, null, settings).Value,
                Packages = DynamicTestLoadDefinition.Create(new DynamicTestLoadCandidate
                {
                    DeviceSettings = new DeviceSettingsCandidate { MaxCapacity = 600m, LaneWidth = 200m, Conveyors = new[] { new PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates.ConveyorCandidate { Number = 1, Length = 300m } } },
                    Articles = new[] { new ArticleCandidate { TestLoadId = "A", Name = "Box", NominalNetWeight = 190m, NominalTareWeight = 10m, NominalGrossweight = 200m, Length = 100m, Width = 100m, Conveyors = new[] { 1 } } }
                }, new WithinTolerance(), 1).Value
            };
            var container = ApplicationHost.Container(new IRegistration[]
            {
                ApplicationHost.Answered<ICertificateRepository>(stored), ApplicationHost.Answered<ICertificateReadModelRepository>(stored),
                ApplicationHost.Answered<IProgressRepositoryReadModel>(stored), ApplicationHost.Answered<IDynamicTestLoadRepository>(stored),
                ApplicationHost.Answered<ITestLoadCalibrationRepository>(stored), ApplicationHost.Answered<IDynamicReproducibilityTestRepository>(stored),
                ApplicationHost.Answered<IDynamicRepeatabilityTestRepository>(stored), ApplicationHost.Answered<IDynamicEccentricityTestRepository>(stored),
                ApplicationHost.Answered<ISEOITestRepository>(stored), ApplicationHost.Answered<IStaticEccentricityRepository>(stored),
                ApplicationHost.Answered<IStaticRepeatabilityRepository>(stored), ApplicationHost.Answered<IUncertaintyRepository>(stored),
                ApplicationHost.Answered<ITestEquipmentRepository>(stored), ApplicationHost.Answered<ISensitivityAdjustingRepository>(stored),
                Component.For<IAwiccProjectSettings>().Instance(settings)
            }, new PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller(), FromAssembly.Containing<DomainInstaller>());

            var result = container.Resolve<IMediator>().Send(new CalculateUncertaintiesCommand()).GetAwaiter().GetResult();

            Assert.True(result.IsSuccess);
            Assert.Empty(stored.Saved.MeanError);
            Assert.Empty(stored.Saved.InUse);
            Assert.Empty(stored.Saved.AtCalibration[CertificateStage.AsFound]);
        }
    }
}
