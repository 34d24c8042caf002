using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.SetTemperatureExceedAvailableRange;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetTemperatureExceedAvailableRange;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The final screen's check: has the ambient temperature moved more than the project allows
    /// during the calibration?
    /// </summary>
    public class TemperatureRangeTests
    {
        private sealed class Returns : IInterceptor
        {
            private readonly InitialCertificate _certificate;
            private readonly Maybe<AmbientTemperature> _temperature;

            public Returns(InitialCertificate certificate, Maybe<AmbientTemperature> temperature)
            {
                _certificate = certificate;
                _temperature = temperature;
            }

            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name switch
            {
                nameof(ICertificateRepository.AddOrUpdateAsync) => Task.FromResult(Result.Success<Unit, IValidationState>(Unit.Value)),
                nameof(IAmbientTemperatureRepository.GetTemperatureAsync) => Task.FromResult(_temperature),
                _ => Task.FromResult(Result.Success<InitialCertificate, IValidationState>(_certificate))
            };
        }

        /// <summary> Two degrees Celsius allowed; the other settings at their defaults. </summary>
        private sealed class Settings : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.Name == "get_" + nameof(IAwiccProjectSettings.AllowedCelsiusTemperatureDeviation) ? 2m
                : invocation.Method.ReturnType.IsValueType ? System.Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        private sealed class Whole : IRoundingRule
        {
            public RangedNumeric RoundValue(decimal value) => new(value, value, 0);
        }

        private static bool ExceedsAfterFinalCheck(params decimal[] celsius)
        {
            var proxies = new ProxyGenerator();
            var settings = proxies.CreateInterfaceProxyWithoutTarget<IAwiccProjectSettings>(new Settings());
            var certificate = InitialCertificate.Create(new CertificateCandidate
            {
                CertificateId = "C-1",
                CertificateCode = "AWICC",
                DeviceCandidate = new DeviceCandidate
                {
                    Id = 7, AutomaticWeighingType = "Checkweigher", MassUnitOfMeasure = "Gram",
                    SpeedUnitOfMeasure = "MetersPerMinute", LengthUnitOfMeasure = "Millimeter", DisplayMode = "Normal"
                }
            }, null, settings).Value;
            var temperature = celsius.Length == 0
                ? Maybe<AmbientTemperature>.None
                : AmbientTemperature.Create(System.Array.ConvertAll(celsius, c => new TemperatureCandidate { Degrees = c, UnitOfMeasure = "Celsius" }), new Whole()).Value;
            var returns = new Returns(certificate, temperature);

            var container = ApplicationHost.Container(new IRegistration[] { ApplicationHost.Answered<ICertificateRepository>(returns),
                ApplicationHost.Answered<IAmbientTemperatureRepository>(returns),
                Component.For<IAwiccProjectSettings>().Instance(settings) });
            var mediator = container.Resolve<IMediator>();

            Assert.True(mediator.Send(new SetTemperatureExceedAvailableRangeCommand()).GetAwaiter().GetResult().IsSuccess);
            return mediator.Send(new GetTemperatureExceedAvailableRangeQuery()).GetAwaiter().GetResult().Value;
        }

        [Fact]
        public void A_spread_beyond_the_allowed_deviation_is_reported()
        {
            Assert.True(ExceedsAfterFinalCheck(20m, 23m));
        }

        [Fact]
        public void A_spread_within_the_allowed_deviation_is_not_reported()
        {
            Assert.False(ExceedsAfterFinalCheck(20m, 21m));
        }

        [Fact]
        public void Without_a_captured_temperature_nothing_is_reported()
        {
            Assert.False(ExceedsAfterFinalCheck());
        }
    }
}
