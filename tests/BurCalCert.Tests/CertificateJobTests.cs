using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;

namespace BurCalCert.Tests
{
    /// <summary>
    /// The BurCalCert services as the module installer joins them: domain, application and infrastructure
    /// installers, then the shared DDD/Windsor/common-application installers (the host installs type mapping
    /// and the common Windsor services first).
    /// </summary>
    public sealed class BurCalCertFixture : System.IDisposable
    {
        /// <summary> The host's DSM utilities (a server here): the signed-in technician. </summary>
        private sealed class SignedInTechnician : IDsmUtilitiesWrapper
        {
            public string GetDsmUserName() => "TECH";
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => null;
            public string LocalUserAppDataPath { get; } = System.IO.Directory.CreateTempSubdirectory("burcalcert").FullName;
            public string LocalUserAppDataConfigPath => LocalUserAppDataPath;
            public string LocalUserAppDataSetupPath => LocalUserAppDataPath;
            public string LocalDataRootPath => LocalUserAppDataPath;
            public string ApplicationRootPath => LocalUserAppDataPath;
        }

        /// <summary> The device registry server (a WCF client the host registers): no specification stored for the device yet. </summary>
        private sealed class DeviceRegistry : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name == nameof(IArmService.GetSpecification)
                    ? null
                    : throw new System.NotSupportedException(invocation.Method.Name);
        }

        public IWindsorContainer Container { get; } = new WindsorContainer();

        public BurCalCertFixture()
        {
            Container.AddFacility<TypedFactoryFacility>();
            Container.Kernel.Resolver.AddSubResolver(new CollectionResolver(Container.Kernel, true));
            Container.Register(Component.For<IDsmUtilitiesWrapper>().Instance(new SignedInTechnician()),
                Component.For<Castle.Core.Logging.ILogger>().Instance(Castle.Core.Logging.NullLogger.Instance),
                Component.For<IArmService>().Instance(new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IArmService>(new DeviceRegistry())));
            Container.Install(FromAssembly.Containing<PRIRONOR.TypeMapping.Windsor.TypeMappingWindsorInstaller>());
            Container.Install(FromAssembly.Containing<PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller>());
            Container.Install(new PRIRONOR.Certificates.BurCalCert.Domain.Config.DependencyInstaller());
            Container.Install(new PRIRONOR.Certificates.BurCalCert.Application.Config.DependencyInstaller());
            Container.Install(new PRIRONOR.Certificates.BurCalCert.Infrastructure.Config.DependencyInstaller());
            Container.Install(PRIRONOR.CastleWindsor.Extensions.FromAssemblyOrdered.Containing<PRIRONOR.Certificates.DDD.Core.Windsor.Installers.RootInstaller>());
            Container.Install(PRIRONOR.CastleWindsor.Extensions.FromAssemblyOrdered.Containing<PRIRONOR.Certificates.Shared.Windsor.Installers.SharedInstaller>());
            Container.Install(PRIRONOR.CastleWindsor.Extensions.FromAssemblyOrdered.Containing<NorreRo.Common.Application.Installers.ApplicationInstaller>());
            NorreRo.Core.WindsorServiceLocator.Setup(Container);
        }

        public void Dispose() => Container.Dispose();
    }

    public class CertificateJobTests : IClassFixture<BurCalCertFixture>
    {
        private readonly IMediator _mediator;

        public CertificateJobTests(BurCalCertFixture fixture) => _mediator = fixture.Container.Resolve<IMediator>();

        [Fact]
        public async Task A_certificate_is_created_for_a_burette()
        {
            var created = await _mediator.Send(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate
                {
                    CertificateId = "TECH-001-121326-BurCalCert", CertificateCode = "BurCalCert", ServiceProvider = "SP", ServiceOrder = "SO",
                    ArmDevice = new Device { Id = 42, CustomerId = 7, ModelName = "Burette 10 mL", SerialNumber = "SN-1", Customer = new Customer { Id = 7, Name = "Lab", Address1 = "Street 1", City = "Town", PostalCode = "1000", Country = "CH", StateProvince = "ZH" } }
                }
            });

            Assert.True(created.IsSuccess, created.IsFailure ? string.Join("; ", System.Linq.Enumerable.Select(created.Error.ToErrors(), e => e.ErrorCode + " " + e.ErrorMessage)) : null);
        }
    }
}
