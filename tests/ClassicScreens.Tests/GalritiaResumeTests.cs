using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.GALRITIA.ViewModels.ConditionReport;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using PRIRONOR.Certificates.GALRITIA.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// GALRITIA's condition report on a resume: answered and saved, the certificate read back as a new process reads
    /// it, the screen restored and saved again. Its entries' base needs WindowsBase (which does not load here) when
    /// they are built, so they are built as the empty PresentationCore's screens are, their keys those the screen gives.
    /// </summary>
    [Collection("XR")]
    public class GalritiaResumeTests
    {
        private static ConditionReportVM Report(IPHIRCertificate certificate)
        {
            var report = XrScResumeTests.Screen<ConditionReportVM, IPHIRCertificate>(certificate);
            ConditionReportEntryVM[] Entries(string[] keys) => keys.Select(key =>
            {
                var entry = (ConditionReportEntryVM)RuntimeHelpers.GetUninitializedObject(typeof(ConditionReportEntryVM));
                typeof(ConditionReportEntryVM).GetField("<EntryKey>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(entry, key);
                return entry;
            }).ToArray();
            typeof(ConditionReportVM).GetField("<SensorReport>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(report, Entries(GALRITIAEntryKeys.SensorConditionKeys));
            typeof(ConditionReportVM).GetField("<TransmitterReport>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(report, Entries(GALRITIAEntryKeys.TransmitterConditionKeys));
            return report;
        }

        [Fact]
        public void A_resumed_report_shows_and_keeps_its_condition_answers()
        {
            _ = XrScResumeTests.Wpf.Value;
            // The lookups' root is the program's folder (the CLV tests' set-up registers it).
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            // The module's installer scans its screens' assembly, whose WPF types do not load here: the certificate is
            // built as the installer's registration builds it.
            var module = new GALRITIACertificate { Code = "PHIR", StartCode = "PHIR", Device = new GALRITIADevice(), Customer = new GALRITIACustomer() };
            var first = ModuleHost.Reloaded<GALRITIACertificate>(module);
            var report = Report(first);
            report.InitializeViewModel();
            report.SensorReport[1].Condition = false;
            report.TransmitterReport[0].Condition = true;
            XrScResumeTests.Save(report);

            var resumed = ModuleHost.Reloaded<GALRITIACertificate>(first);
            report = Report(resumed);
            report.Restore(Options.None);

            Assert.Equal(new bool?[] { null, false }, report.SensorReport.Take(2).Select(x => x.Condition));
            Assert.True(report.TransmitterReport[0].Condition);
            XrScResumeTests.Save(report);
            Assert.Equal(new[] { GALRITIAEntryKeys.SensorConditionKeys[1], GALRITIAEntryKeys.TransmitterConditionKeys[0] },
                resumed.ConditionReportEntries.Where(x => x != null).Select(x => x.EntryKey));
        }
    }
}
