using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NorreRo.Core;
using Xunit;

namespace Core.Tests
{
    public class ScreenBuildFailureTests
    {
        /// <summary>
        /// A new certificate builds its screens on a pool thread while its first screen waits for them: a
        /// build that fails (here the item's screen assembly is not beside the program) is thrown to the
        /// caller that starts the certificate, as the classic flow calls it, and so to the program's
        /// handling, instead of the first screen waiting for ever. The navigation is as its constructor
        /// leaves it (the constructor first hands the window the item's view map, a WPF resource
        /// dictionary that cannot be built here).
        /// </summary>
        [Fact]
        public async Task A_failing_screen_build_is_thrown_to_the_starter_not_waited_on()
        {
            var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            var screen = new Screen { Name = "Device", ViewModel = "NorreRo.Missing.DeviceViewModel", ViewModelAssembly = "NorreRo.Missing" };
            Set(navigation, "_cert", new CertificateItem { Screens = new Screens { Items = new[] { screen } } });
            Set(navigation, "_assemblies", new Dictionary<string, Assembly>());

            var start = Task.Run(navigation.StartCertificate);

            var failure = await Assert.ThrowsAsync<FileNotFoundException>(() => start.WaitAsync(TimeSpan.FromSeconds(30)));
            Assert.StartsWith("NorreRo.Missing", failure.FileName);
        }

        private static void Set(object target, string field, object value) =>
            typeof(CertificateNavigation).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
