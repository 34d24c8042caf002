using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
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

        /// <summary>
        /// A resumed certificate lists its logged screens in log order, so the last defined screen can
        /// stand before an earlier one: moving on from it goes to that listed screen instead of failing.
        /// </summary>
        [Fact]
        public void Next_from_the_last_defined_screen_goes_to_the_screen_logged_after_it()
        {
            var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            var device = new Screen { Name = "Device" };
            var summary = new Screen { Name = "Summary" };
            Set(navigation, "_cert", new CertificateItem { Screens = new Screens { Items = new[] { device, summary } } });
            Set(navigation, "_certificate", new ProxyGenerator().CreateInterfaceProxyWithoutTarget<PRIRONOR.Certificates.Common.Models.ICertificate>(new Defaults()));
            var itemType = typeof(CertificateNavigation).GetNestedType("ScreenItem", BindingFlags.NonPublic);
            var list = Activator.CreateInstance(typeof(LinkedList<>).MakeGenericType(itemType));
            object Logged(Screen screen, int index)
            {
                var item = Activator.CreateInstance(itemType, screen, index);
                itemType.GetProperty("Entity").SetValue(item, RuntimeHelpers.GetUninitializedObject(typeof(SettingsViewModel)));
                return list.GetType().GetMethod("AddLast", new[] { itemType }).Invoke(list, new object[] { item });
            }
            Set(navigation, "_currentScreen", Logged(summary, 1));
            Logged(device, 0);

            Assert.True(navigation.CanMoveNext());
        }

        private sealed class Defaults : IInterceptor
        {
            public void Intercept(IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void)
                    ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        private static void Set(object target, string field, object value) =>
            typeof(CertificateNavigation).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
