using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Installers;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A screen keeps a copy of itself when it saves, and leaving it again compares the screen with
    /// that copy: on a screen whose change resets the tests, an edit must show as a change.
    /// </summary>
    [Collection("Dkd")]
    public class ScreenCopyTests
    {
        /// <summary>
        /// Dkd's customer tolerance screen (its constructor needs WPF: built as its screen factory
        /// hands it over) with its eccentricity row of 0.02 kg saved; the copy holds the rows as
        /// saved, so the row edited to 0.05 kg afterwards is a change.
        /// </summary>
        [Fact]
        public void A_customer_tolerance_edited_after_its_save_is_a_change()
        {
            var certificate = ModuleHost.Certificate<IDkdCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "DK";
            certificate.LoadDsmDevice(ModuleHost.Device(30, 0.001m), true);
            var saved = certificate.CustomerTolerances;
            var screen = (CustomerToleranceViewModel)RuntimeHelpers.GetUninitializedObject(typeof(CustomerToleranceViewModel));
            typeof(MiraCalBaseViewModel<IDkdCertificate>).GetProperty("CurrentCertificate").SetValue(screen, certificate);
            var row = new CustomerToleranceViewModel.EccentricityToleranceItem(screen) { Tolerance = 0.02 };
            screen.EccentricityTolerances = new ObservableCollection<CustomerToleranceViewModel.EccentricityToleranceItem> { row };
            screen.RepeatabilityTolerances = new ObservableCollection<CustomerToleranceViewModel.RepeatabilityToleranceItem>();
            screen.ErrorOfIndicationTolerances = new ObservableCollection<CustomerToleranceViewModel.ErrorOfIndicationToleranceItem>();

            try
            {
                typeof(CustomerToleranceViewModel).GetMethod("Save", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, null);
                Assert.Equal(0.02, certificate.CustomerTolerances.EccentricityTolerance.Actual);
                Assert.False(screen.HaveChangesBeenMade(screen.PreviousCopy));
                row.Tolerance = 0.05;
                Assert.True(screen.HaveChangesBeenMade(screen.PreviousCopy));
            }
            finally
            {
                // The module's certificate is one per program.
                certificate.CustomerTolerances = saved;
            }
        }
    }
}
