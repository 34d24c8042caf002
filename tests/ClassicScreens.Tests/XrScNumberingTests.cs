using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using NorreRo.XrSc.Installers;
using NorreRo.XrSc.ViewModels;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.XrSc.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    [Collection("XR")]
    public class XrScNumberingTests
    {
        private sealed class Technician : IDsmUtilitiesWrapper
        {
            public string GetDsmUserName() => "TECH";
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => null;
            public string LocalUserAppDataPath => null;
            public string LocalUserAppDataConfigPath => null;
            public string LocalUserAppDataSetupPath => null;
            public string LocalDataRootPath => null;
            public string ApplicationRootPath => null;
        }

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// XrSc's first setup screen (its constructor needs WPF: built without it, with the report folder
        /// and the technician's utilities its base and its save take from the proxy) saved, as leaving
        /// it saves it.
        /// </summary>
        private static InitialTestsViewModel Screen(IXrScCertificate certificate, string reports)
        {
            var screen = (InitialTestsViewModel)RuntimeHelpers.GetUninitializedObject(typeof(InitialTestsViewModel));
            typeof(MiraCalBaseViewModel<IXrScCertificate>).GetField("<CurrentCertificate>k__BackingField", Members).SetValue(screen, certificate);
            typeof(MiraCalBaseViewModel<IXrScCertificate>).GetField("_reportStorageLocationPath", Members).SetValue(screen, reports);
            typeof(InitialTestsViewModel).GetField("_utilitiesWrapper", Members).SetValue(screen, new Technician());
            Save(screen);
            return screen;
        }

        private static void Save(InitialTestsViewModel screen)
        {
            try { typeof(InitialTestsViewModel).GetMethod("Save", Members).Invoke(screen, null); }
            // The save then maps the screen's values onto the certificate by the view model's members,
            // WPF types among them, which do not load here; the number is given before.
            catch (TargetInvocationException e) when (e.InnerException is FileNotFoundException f && f.FileName.StartsWith("PresentationCore")) { }
        }

        private static string SavedAs(InitialTestsViewModel screen) =>
            (string)typeof(MiraCalBaseViewModel<IXrScCertificate>).GetMethod("GetCertPath", Members).Invoke(screen, null);

        /// <summary>
        /// Two new inspections (one a process; the host's container keeps one certificate, so both are
        /// its copies through the certificate factory, not numbered yet) each get a number from the
        /// certificate counter on the first screen's save, as XrPv's do, and are saved under it; a
        /// later save keeps the number.
        /// </summary>
        [Fact]
        public void Two_new_inspections_are_saved_under_two_numbers()
        {
            var module = ModuleHost.Certificate<IXrScCertificate>(new CertificateInstaller());
            module.Code = module.StartCode = "XRSC";
            module.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            var reports = Directory.CreateTempSubdirectory("xrsc-reports").FullName;

            var first = Screen(ModuleHost.Reloaded<XrScCertificate>(module), reports);
            var second = Screen(ModuleHost.Reloaded<XrScCertificate>(module), reports);

            var number = first.CurrentCertificate.CertificateId;
            Assert.Matches($"^TECH-[0-9]{{3,}}-{DateTime.Now:MMddyy}-XRSC$", number);
            Assert.NotEqual(number, second.CurrentCertificate.CertificateId);
            Assert.Equal(Path.Combine(reports, "XRSC") + "/" + number + ".xml", SavedAs(first));
            Assert.NotEqual(SavedAs(first), SavedAs(second));
            Save(first);
            Assert.Equal(number, first.CurrentCertificate.CertificateId);
        }
    }
}
