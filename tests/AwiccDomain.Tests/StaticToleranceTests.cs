using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The maximum permissible error that a static test's indications are judged by, as the
    /// domain installer joins the tolerance service and its rounding rules.
    /// </summary>
    public class StaticToleranceTests
    {
        private static IAwiccStaticToleranceService Resolve()
        {
            // As the program's start and the AWICC module installer do: typed factories and
            // collections, the shared installer (its IDependencyProvider factory hands the rounding
            // rule sets their dependencies), then the domain.
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Install(new SharedInstaller(), new DomainInstaller());
            return container.Resolve<IAwiccStaticToleranceService>();
        }

        [Fact]
        public void Mpe_is_the_class_multiple_of_e_for_the_number_of_divisions()
        {
            var tolerances = Resolve();

            // 1000 g with e = 0.1 g is 10000 divisions: 0.5 e at initial verification, 1 e in service.
            Assert.Equal(0.05m, tolerances.GetTolerance("XI_0_1", "OimlInitial", 1000m, 0.1m, true, false));
            Assert.Equal(0.1m, tolerances.GetTolerance("XI_0_1", "OimlInService", 1000m, 0.1m, false, true));
            // 100 kg with e = 0.1 g is 1000000 divisions: the last row, 1.5 e.
            Assert.Equal(0.15m, tolerances.GetTolerance("XI_0_1", "OimlInitial", 100000m, 0.1m, true, false));
        }

        [Fact]
        public void No_mpe_without_a_legal_service_an_oiml_tolerance_or_an_e_value()
        {
            var tolerances = Resolve();

            Assert.Null(tolerances.GetTolerance("XI_0_1", "OimlInitial", 1000m, 0.1m, false, false));
            Assert.Null(tolerances.GetTolerance("XI_0_1", "NistAcceptance", 1000m, 0.1m, true, true));
            Assert.Null(tolerances.GetTolerance("XI_0_1", "OimlInitial", 1000m, null, true, true));
        }

        /// <summary> A class III catchweigher whose one conveyor has ranges of 1000 (e = 1) and 5000 (e = 2). </summary>
        private sealed class TwoRangeCatchweigher : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.Name == nameof(IDeviceSettingsService.GetConveyors)
                    ? Task.FromResult<IReadOnlyCollection<ConveyorDefaultsReadModel>>(new[] { new ConveyorDefaultsReadModel { Number = 1, Ranges = new[]
                    {
                        new RangeDefaultsReadModel { Number = 1, Capacity = 1000m, EValue = 1m },
                        new RangeDefaultsReadModel { Number = 2, Capacity = 5000m, EValue = 2m }
                    } } })
                    : Task.FromResult(new DeviceSettingsReadModel { AutomaticDeviceType = "Catchweigher", AutomaticWeighingClass = "III" });
        }

        [Fact]
        public async Task A_second_range_lists_each_tolerance_band_once()
        {
            var proxies = new ProxyGenerator();
            var service = new AwiccToleranceService(proxies.CreateInterfaceProxyWithoutTarget<IRoundingService>(),
                proxies.CreateInterfaceProxyWithoutTarget<IDeviceSettingsService>(new TwoRangeCatchweigher()),
                proxies.CreateInterfaceProxyWithoutTarget<IWeightUnitConversion>());

            var bands = (await service.GetConvertedConfigurationList(new TolerancesToApplyReadModel { NistAcceptance = true }, CancellationToken.None)).Value;

            // Range 2 starts one e above range 1 (1002 = 501 divisions) and then takes the next row.
            Assert.Equal(new[] { (1002m, (decimal?)4000m), (4002m, 5000m) },
                bands.Where(b => b.RangeNumber == 2).Select(b => (b.MinimumDivisionNumber, b.MaximumDivisionNumber)));
        }
    }
}
