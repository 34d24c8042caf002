using System.Runtime.CompilerServices;
using NorreRo.Dkd.Installers;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A new Dkd certificate for a registry customer with a state or province and a phone but no postal code or e-mail:
    /// the customer screen shows the state, and a resumed certificate keeps the state and the phone.
    /// </summary>
    [Collection("Dkd")]
    public class CustomerRegistryFieldsTests
    {
        [Fact]
        public void A_registry_customers_state_and_phone_reach_the_customer_screen_and_come_back_on_resume()
        {
            _ = XrScResumeTests.Wpf.Value;
            Walk();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Walk()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var module = ModuleHost.Certificate<IDkdCertificate>(new CertificateInstaller());
            module.Code = module.StartCode = "DK";
            var device = ModuleHost.Device(30, 0.01m);
            device.Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Corner shop", City = "Zug", Country = "CH", StateProvince = "ZG", Phone = "555-0101" };
            module.LoadDsmDevice(device, true);
            var screen = DkdResumeTests.Screen<CustomerViewModel>(module);
            screen.InitializeViewModel();
            Assert.Equal(("ZG", null), (screen.State, screen.PostalCode));
            XrScResumeTests.Save(screen);

            var resumed = ModuleHost.Reloaded<DkdCertificate>(module);
            resumed.LoadDsmDevice(device, false);
            Assert.Equal(("ZG", "555-0101", null), (resumed.Customer.State, resumed.Customer.PhoneNumber, resumed.Customer.PostalCode));
        }
    }
}
