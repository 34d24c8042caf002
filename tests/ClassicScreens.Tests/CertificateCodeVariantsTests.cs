using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Acc;
using NorreRo.Acc.ViewModels;
using NorreRo.Acc.ViewModels.Tests;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// ACC's item as a new user starts it under each of its accepted codes: a new 3200 kg scale (d = 0.01 kg) through
    /// CertificateNavigation, as found and as left, read off the loads on both sides, filed by its final screen (a
    /// worksheet filed Suspended, resumed in a new process and finished), then the device's next certificate under the
    /// same code, started from the specification data the first stored. Each is numbered user-counter-date-code with
    /// its own certificate's code, ACC or CTR ("-S" for a sample), as it is filed: a CTR certificate was numbered as
    /// an ACC one (the item's code).
    /// </summary>
    [Collection("XR")]
    public class CertificateCodeVariantsTests
    {
        [Theory]
        [InlineData("ACC", "ACC", 901)]
        [InlineData("ACC-S", "ACC-S", 902)]
        [InlineData("ACCW", "ACC", 903)]
        [InlineData("CTR", "CTR", 904)]
        [InlineData("CTR-S", "CTR-S", 905)]
        [InlineData("CTRW", "CTR", 906)]
        public void An_acc_certificate_started_under_each_code_is_numbered_and_filed_as_that_certificate(string code, string filed, long id)
        {
            _ = XrScResumeTests.Wpf.Value;
            Walk(code, filed, id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Walk(string code, string filed, long id)
        {
            AccWorksheetAsLeftLoadsTests.Install();
            var item = ModuleHost.Item(code);
            var device = ModuleHost.Device(3200m, 0.01m);
            (device.Id, device.SerialNumber) = (id, "SN-" + id);
            CertificateNavigation Navigation(AccCertificate started, bool resumed) => AccWorksheetAsLeftLoadsTests.Navigation(item, code, device, started, resumed);

            for (var next = 0; next < 2; next++)
            {
                var process = AccWorksheetAsLeftLoadsTests.Process();
                var certificate = process.Resolve<AccCertificate>();
                (certificate.Name, certificate.Code, certificate.StartCode) = (item.Name, item.Code, code);
                var navigation = Navigation(certificate, false);
                Assert.Equal(next == 1, certificate.Specification.ShouldUse);
                navigation.StartCertificate();
                var method = BarcodeNavigationTests.Current<MethodViewModel>(navigation);
                (method.OptionsPerformed, method.SelectedToleranceAnnex) = (UniqueOption.AsFoundAndAsLeft, ToleranceType.Oiml);
                Finish(navigation);
                var queued = UspAlroLiaNavigationTests.Queued(certificate.CertificateId);
                if (certificate.IsWorksheet)
                {
                    // A new process: the worksheet read back and resumed, as the navigation resumes it, and finished.
                    Assert.Equal("Suspended", queued.Status);
                    var resumed = AccWorksheetAsLeftLoadsTests.ReadBack(queued.FilePath, AccWorksheetAsLeftLoadsTests.Process());
                    navigation = Navigation(resumed, true);
                    navigation.ResumeCertificate();
                    Finish(navigation);
                    queued = UspAlroLiaNavigationTests.Queued(resumed.CertificateId);
                }
                Assert.Equal(("Completed", filed), (queued.Status, queued.ServiceDocumentType.SystemName));
                Assert.EndsWith("-" + filed, queued.DocumentId);
            }
        }

        /// <summary> Each screen read off its loads below and above in turn (as left half as far), Next, filed by the final screen. </summary>
        private static void Finish(CertificateNavigation navigation)
        {
            for (var screen = BarcodeNavigationTests.Current<MiraCalBaseViewModel>(navigation); screen is not FinalViewModel; screen = BarcodeNavigationTests.Current<MiraCalBaseViewModel>(navigation))
            {
                var off = screen.StoredOption == Options.AsLeft ? 0.01 : 0.02;
                foreach (var test in (screen as AccBaseTestRunViewModel)?.GetTests() ?? Enumerable.Empty<BaseTestViewModel<IAccCertificate>>())
                    switch (test)
                    {
                        case EccentricityTestViewModel e: foreach (var r in e.Readings) r.Reading = e.TestLoad + (off = -off); break;
                        case ErrorOfIndicationTestViewModel e: foreach (var r in e.Readings) r.Reading = r.TestLoad + (off = -off); break;
                        case RepeatabilityTestViewModel e: foreach (var r in e.Readings) r.Reading = e.TestLoad.Load.Value + (off = -off) / 2; break;
                    }
                BarcodeNavigationTests.Next(navigation);
            }
            BarcodeNavigationTests.Current<FinalViewModel>(navigation).SaveAndClose(null);
        }
    }
}
