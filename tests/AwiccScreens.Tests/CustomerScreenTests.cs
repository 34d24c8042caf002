using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.Screens.Customer;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.Shared.Repositories;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary> The customer screen as the module's screens installer installs it (through CommonUi's helper), over AWICC's handlers. </summary>
    public sealed class CustomerScreenTests : IDisposable
    {

        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        [Fact]
        public async Task On_a_new_certificate_the_customer_screen_opens_with_its_empty_internal_memo_valid()
        {
            InstallerHelper.InstallCustomerScreenNamed(_host.Container, "CUSTOMER");
            _host.Container.Register(Component.For<CustomerValidationTranslations>(),
                Component.For<IMemoStoreService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IMemoStoreService>(new Unused())));
            await _host.CreateCertificate();
            var screen = _host.Container.Resolve<IWizardViewModel>("CUSTOMER");

            await screen.Initialize(CancellationToken.None);

            Assert.True(screen.IsValid);
        }
    }
}
