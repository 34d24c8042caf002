using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.TestLoadCalibration;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;
using DeviceDescriptor = PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects.DeviceDescriptor;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;

namespace Awicc.Tests
{
    /// <summary> A package test load calibration saved through its repository, as the indication commands save it. </summary>
    public sealed partial class CertificateStorageTests
    {
        /// <summary> A conveyor weighing to 0.1 g. </summary>
        private sealed class TenthOfAGram : IAwiccHighResolutionService
        {
            public decimal? GetResolution(decimal value, int c, AwiccTestType t) => 0.1m;
            public decimal GetResolution(Range range, AwiccTestType t) => 0.1m;
            public decimal GetResolution(Range range) => 0.1m;
        }

        /// <summary> A store of calibrations that cannot be read, so nothing can be saved to it. </summary>
        private sealed class Unreadable : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name == "CreateRepository"
                ? new ProxyGenerator().CreateInterfaceProxyWithoutTarget(invocation.Method.ReturnType, this)
                : Task.FromResult(Result.Failure<ReadOnlyCollection<TestLoadCalibration>, IValidationState>(ValidationStateBuilder.Zero().Error));
        }

        [Fact]
        public async Task A_calibration_that_cannot_be_stored_is_reported_as_not_stored()
        {
            _container.Register(Component.For<IAwiccRepositoryFactory<ReadOnlyCollection<TestLoadCalibration>, ReadOnlyCollection<TestLoadCalibrationDataModel>>>()
                .Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IAwiccRepositoryFactory<ReadOnlyCollection<TestLoadCalibration>, ReadOnlyCollection<TestLoadCalibrationDataModel>>>(new Unreadable()))
                .IsDefault());
            var range = Range.Create(WeighingRangeId.Create(1).Value,
                new RangeCandidate { Number = 1, Capacity = 1000m, D = 0.1m, E = 1m }, false).Value;
            var calibration = TestLoadCalibration.Create("A1", 512.34m, RangedNumeric.Create(500m, 450m, 550m, null), 1,
                _container.Resolve<IAwiccIndicationService>(), DeviceDescriptor.Create(MassUnitOfMeasure.Gram, RangeList.Create(new[] { range }), false),
                new TenthOfAGram(), null, false).Value;

            var saved = await _container.Resolve<ITestLoadCalibrationRepository>().TryAddOrUpdateElementOrDispatchEventsAsync(
                Result.Success<int, IValidationState>(1), calibration, CancellationToken.None);

            Assert.True(saved.IsFailure);
        }
    }
}
