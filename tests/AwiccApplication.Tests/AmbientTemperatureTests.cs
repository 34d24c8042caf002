using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor.Installer;
using Castle.Windsor;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.UseUncapturedTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Queries.GetCurrentTemperature;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The conditions screen's temperature: read the current one, start one in the device's unit, confirm it.
    /// </summary>
    public class AmbientTemperatureTests
    {
        /// <summary> The temperatures kept in memory. </summary>
        private sealed class Temperatures : IAmbientTemperatureRepository
        {
            public UncapturedAmbientTemperature Uncaptured;
            public Task<Result<bool, IValidationState>> AnyExistsAsync(CancellationToken cancellationToken) => Task.FromResult(Result.Success<bool, IValidationState>(Uncaptured != null));
            public Task<Maybe<AmbientTemperature>> GetTemperatureAsync(CancellationToken cancellationToken) => Task.FromResult(Maybe<AmbientTemperature>.None);
            public Task<Maybe<UncapturedAmbientTemperature>> GetUncapturedTemperatureAsync(CancellationToken cancellationToken) => Task.FromResult(Maybe.From(Uncaptured));
            public Task AddTemperatureAsync(AmbientTemperature temperature, CancellationToken cancellationToken) => Task.CompletedTask;
            public Task AddUncapturedTemperatureAsync(UncapturedAmbientTemperature temperature, CancellationToken cancellationToken)
            {
                Uncaptured = temperature;
                return Task.CompletedTask;
            }
            public Task<Result<IRoundingRule, IValidationState>> GetTemperatureRoundingAsync(CancellationToken cancellationToken) => throw new System.NotSupportedException();
        }

        /// <summary> A certificate in As Found whose device measures in Fahrenheit. </summary>
        private sealed class Certificate : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name switch
            {
                nameof(ICertificateReadModelRepository.GetCurrentStage) => Task.FromResult(Result.Success<string, IValidationState>("AsFound")),
                _ => Task.FromResult(Result.Success<DeviceReadModel, IValidationState>(
                    new DeviceReadModel { TemperatureRange = new TemperatureRangeReadModel { TemperatureUnitOfMeasure = "Fahrenheit" } }))
            };
        }

        private readonly Temperatures _temperatures = new();
        private readonly IMediator _mediator;

        public AmbientTemperatureTests()
        {
            var container = ApplicationHost.Container(new IRegistration[] { Component.For<IAmbientTemperatureRepository>().Instance(_temperatures),
                ApplicationHost.Answered<ICertificateReadModelRepository>(new Certificate()) });
            _mediator = container.Resolve<IMediator>();
        }

        private static string[] Codes(CurrentTemperatureResult result) => result.Messages.Select(m => m.ErrorCode).ToArray();

        [Fact]
        public void Opening_the_screen_starts_an_unconfirmed_temperature_in_the_devices_unit()
        {
            var current = _mediator.Send(new GetCurrentTemperatureQuery()).GetAwaiter().GetResult().Value;
            Assert.True(current.Dto.HasNoValue);
            Assert.Equal(new[] { "MissingTemperature" }, Codes(current));

            var started = _mediator.Send(new UseUncapturedTemperatureCommand()).GetAwaiter().GetResult().Value;

            Assert.Equal("°F", started.Dto.Value.UnitOfMeasure);
            Assert.Equal(new[] { "TemperatureConfirmationRules", "TemperatureConfirmationRequired" }, Codes(started));
            Assert.False(_temperatures.Uncaptured.Confirmed);
        }

        [Fact]
        public void Setting_the_temperature_confirms_it()
        {
            _mediator.Send(new UseUncapturedTemperatureCommand()).GetAwaiter().GetResult();

            var set = _mediator.Send(new SetTemperatureCommand(new TemperatureDto { Degrees = 68.5m, UnitOfMeasure = "°F" })).GetAwaiter().GetResult().Value;

            Assert.Equal(68.5m, set.Dto.Value.Degrees);
            Assert.Equal(new[] { "TemperatureConfirmationRules" }, Codes(set));
            Assert.Equal(new[] { "TemperatureConfirmationRules" }, Codes(_mediator.Send(new GetCurrentTemperatureQuery()).GetAwaiter().GetResult().Value));
        }

        [Fact]
        public void Setting_a_temperature_that_was_never_started_fails()
        {
            var result = _mediator.Send(new SetTemperatureCommand(new TemperatureDto { Degrees = 20m, UnitOfMeasure = "°C" })).GetAwaiter().GetResult();

            Assert.Equal("MissingTemperatureConfigurationFailed", result.Error.ToErrors().Single().ErrorCode);
        }
    }
}
