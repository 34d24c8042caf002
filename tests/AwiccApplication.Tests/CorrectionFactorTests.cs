using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.InitializeCorrectionFactors;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using Xunit;

namespace AwiccApplication.Tests
{
    /// <summary>
    /// The correction factor screen opens by initializing the factors of the device's lanes and conveyors.
    /// </summary>
    public class CorrectionFactorTests
    {
        /// <summary> The correction factors kept in memory. </summary>
        private sealed class Factors : ICorrectionFactorRepository
        {
            public readonly Dictionary<CorrectionFactorIdentity, CorrectionFactor> Stored = new();
            private static Task<Result<T, IValidationState>> Ok<T>(T value) => Task.FromResult(Result.Success<T, IValidationState>(value));
            public Task<Result<CorrectionFactor, IValidationState>> GetAsync(CorrectionFactorIdentity key, CancellationToken cancellationToken) => Ok(Stored.GetValueOrDefault(key));
            public Task<Result<Unit, IValidationState>> AddOrUpdateElementAsync(CorrectionFactor entity, CancellationToken cancellationToken, bool updateStorage = true)
            {
                Stored[entity.Id] = entity;
                return Ok(Unit.Value);
            }
            public Task<Result<ReadOnlyCollection<CorrectionFactor>, IValidationState>> GetAllAsync(CancellationToken cancellationToken) => Ok(Stored.Values.ToList().AsReadOnly());
            public Task<Result<bool, IValidationState>> ExistsAsync(CorrectionFactorIdentity key, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<Result<bool, IValidationState>> AnyExistsAsync(CancellationToken cancellationToken, Func<CorrectionFactor, bool> filter = null) => throw new NotSupportedException();
            public Task<Result<Unit, IValidationState>> RemoveAllAsync(CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<Result<Maybe<CorrectionFactor>, IValidationState>> GetAsMaybeAsync(CorrectionFactorIdentity key, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<Result<Unit, IValidationState>> AddOrUpdateCollectionAsync(ReadOnlyCollection<CorrectionFactor> domainModels, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<Result<Unit, IValidationState>> RemoveAsync(CorrectionFactorIdentity key, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<Result<CorrectionFactorIndication, IValidationState>> GetCorrectionFactorIndication(CorrectionFactorIdentity correctionFactorIdentity, Guid id, CancellationToken token) => throw new NotSupportedException();
        }

        /// <summary> A certificate in As Found whose device takes one global factor per lane and conveyor; two lanes, one conveyor. </summary>
        private sealed class Certificate : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name switch
            {
                nameof(ICertificateReadModelRepository.GetCurrentStage) => Task.FromResult(Result.Success<string, IValidationState>("AsFound")),
                nameof(ICertificateReadModelRepository.GetDeviceReadModel) => Task.FromResult(Result.Success<DeviceReadModel, IValidationState>(new DeviceReadModel { CorrectionFactorType = "Global" })),
                nameof(IDeviceSettingsService.GetDeviceSettings) => Task.FromResult(new DeviceSettingsReadModel { NumberOfLanes = 2, Conveyors = new[] { new ConveyorDefaultsReadModel { Number = 1 } } }),
                _ => Task.FromResult<decimal?>(0.98m)
            };
        }

        [Fact]
        public void Initializing_creates_each_lanes_factor_and_keeps_a_stored_one()
        {
            var factors = new Factors();
            var stored = CorrectionFactor.Create(new CorrectionFactorCandidate { LaneNumber = 1, ConveyorNumber = 1, GlobalCorrectionFactorAsFound = 1.05m }, "Global", "AsFound").Value;
            factors.Stored[stored.Id] = stored;
            var container = ApplicationHost.Container(new IRegistration[] { Component.For<ICorrectionFactorRepository>().Instance(factors),
                ApplicationHost.Answered<ICertificateReadModelRepository>(new Certificate()),
                ApplicationHost.Answered<IDeviceSettingsService>(new Certificate()),
                ApplicationHost.Answered<ICorrectionFactorCalculationsService>(new Certificate()) });

            var result = container.Resolve<IMediator>().Send(new InitializeCorrectionFactorsCommand()).GetAwaiter().GetResult();

            Assert.True(result.IsSuccess);
            Assert.Equal(new[] { 1, 2 }, factors.Stored.Keys.Select(k => k.LaneNumber).OrderBy(n => n));
            Assert.Same(stored, factors.Stored[stored.Id]);
            Assert.Equal(1.05m, stored.GlobalCorrectionFactorAsFound.Value.OriginalValue);
            Assert.All(factors.Stored.Values, f => Assert.Equal(0.98m, f.RecommendedGlobalCorrectionFactor.Value.OriginalValue));
        }
    }
}
