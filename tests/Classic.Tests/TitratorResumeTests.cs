using System.IO;
using System.Reflection;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Classic.Tests
{
    public class TitratorResumeTests
    {
        private static readonly Device Titrator = new Device { Id = 19, ModelName = "T5", SerialNumber = "T-19", Customer = new Customer { Name = "Lab" } };

        /// <summary> A certificate of the titrator as its certificates.xml item starts it, its device loaded (new or, as a resume loads it, kept). </summary>
        private static TitratorCertificate Started(TitratorCertificate resumed = null)
        {
            var certificate = resumed ?? ClassicHost.Certificate<TitratorCertificate>(ClassicHost.Item("TITR"));
            certificate.Code = certificate.StartCode = "TITR";
            certificate.LoadDsmDevice(Titrator, resumed == null);
            return certificate;
        }

        private static NorreRo.Titrator.ViewModels.Device.DeviceViewModel DeviceScreen(TitratorCertificate certificate)
        {
            var screen = ClassicScreen.Of<NorreRo.Titrator.ViewModels.Device.DeviceViewModel>(certificate).With("ProxyAccess", NorreRo.Core.Proxy.Current);
            Call(screen, "Load");
            return screen;
        }

        private static object Call(object screen, string method, params object[] args) =>
            screen.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, args);

        private static void Save(object screen) => Call(screen, "Save");

        /// <summary>
        /// A titrator whose last finished certificate stored its specification (contact Ann, firmware 1.0): a new
        /// certificate starts from it, its device screen answered (contact Bob, firmware 2.0) and saved; read back as a
        /// resume reads it, the device screen shows Bob and 2.0 and its save keeps them.
        /// </summary>
        [Fact]
        public void A_resumed_titrator_certificate_keeps_its_device_screen_answers_over_the_stored_specification()
        {
            var specifications = Path.Combine(DataFolder.FromSettings().Path, "specifications.xml");
            try
            {
                var finished = Started();
                finished.Customer.ContactName = "Ann";
                finished.Device.InstrumentFirmwareVersion = "1.0";
                finished.SaveSpecification();

                var certificate = Started();
                var screen = DeviceScreen(certificate);
                Assert.Equal("Ann", screen.ContactName);
                screen.ContactName = "Bob";
                screen.InstrumentFirmwareVersion = "2.0";
                Save(screen);

                var resumed = ClassicHost.Reloaded<TitratorCertificate>(certificate);
                resumed.IsResumed = true;
                screen = DeviceScreen(Started(resumed));
                Assert.Equal("Bob", screen.ContactName);
                Assert.Equal("2.0", screen.InstrumentFirmwareVersion);
                Save(screen);
                Assert.Equal("Bob", resumed.Customer.ContactName);
                Assert.Equal("2.0", resumed.Device.InstrumentFirmwareVersion);
            }
            finally
            {
                File.Delete(specifications);
            }
        }
    }
}
