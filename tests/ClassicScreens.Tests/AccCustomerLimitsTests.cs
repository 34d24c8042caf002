using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using NorreRo.Acc;
using NorreRo.Acc.Models.Tolerance;
using NorreRo.Acc.ViewModels;
using NorreRo.Acc.ViewModels.Tests;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using Xunit;
using static ClassicScreens.Tests.AccNavigationTests;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A customer's ACC worksheet (`CTRW`, customer annex, as found and as left) for a new 6 kg scale read to 2 g, run
    /// through CertificateNavigation: as found the technician enters each test's limit (4 g) and reads off the loads on
    /// both sides (6 kg 6 g low: Fail; eccentricity 6 g: Fail), as left within it; filed Suspended, resumed in a new
    /// container, read again and filed Completed. The limits entered went only into the filed readings, while the test
    /// screens take theirs from the certificate's customer tolerances, which nothing filled: the as-left screens showed
    /// none (their error of indication refused Next) and a resumed worksheet lost them.
    /// </summary>
    [Collection("XR")]
    public class AccCustomerLimitsTests
    {
        [Fact]
        public void Customer_limits_entered_as_found_judge_the_as_left_pass_and_a_resumed_worksheet()
        {
            _ = XrScResumeTests.Wpf.Value;
            Walk();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Walk()
        {
            AccWorksheetAsLeftLoadsTests.Install();
            var item = ModuleHost.Item("CTRW");
            var device = ModuleHost.Device(6m, 0.002m);
            (device.Id, device.SerialNumber) = (818, "SN-818");
            var factory = default(AccCertificateFactory);
            CertificateNavigation Navigation(AccCertificate started, bool resumed) => AccWorksheetAsLeftLoadsTests.Navigation(item, "CTRW", device, started, resumed);
            AccCertificate Process(XmlDocument document)
            {
                var process = AccWorksheetAsLeftLoadsTests.Process();
                var services = process.Resolve<AccCertificate>();
                factory = process.ResolveAll<ICertificateFactory>().OfType<AccCertificateFactory>().First();
                if (document == null)
                    return services;
                var read = (AccCertificate)factory.Deserialize(document, typeof(AccCertificate));
                (read.TechnicianInfo, read.UncertaintyCalculations, read.UncertaintyComponents, read.IsResumed) = (services.TechnicianInfo, services.UncertaintyCalculations, services.UncertaintyComponents, true);
                return read;
            }
            // Each test screen's limits as shown (the as-found ones of a new worksheet entered), its readings off the loads
            // (as left within the limit), then Next; the final screen's save and close files the worksheet.
            var shown = new List<double?>();
            ServiceDocumentQueue Read(CertificateNavigation navigation, AccCertificate certificate, bool resumed)
            {
                for (var screen = BarcodeNavigationTests.Current<MiraCalBaseViewModel>(navigation); screen is not FinalViewModel; screen = BarcodeNavigationTests.Current<MiraCalBaseViewModel>(navigation))
                {
                    var asLeft = screen.StoredOption == Options.AsLeft;
                    foreach (var test in (screen as AccBaseTestRunViewModel)?.GetTests() ?? Enumerable.Empty<BaseTestViewModel<IAccCertificate>>())
                    {
                        var limits = test is EccentricityTestViewModel ec ? new[] { ec.ToleranceComponent }
                            : test is ErrorOfIndicationTestViewModel eoi ? eoi.Readings.Select(x => x.ToleranceComponent).ToArray()
                            : new[] { ((RepeatabilityTestViewModel)test).ToleranceReading.ToleranceComponent };
                        foreach (var limit in limits)
                            if (asLeft || resumed) shown.Add(limit.ToleranceValue);
                            else limit.ToleranceValue = 0.004;
                        switch (test)
                        {
                            case EccentricityTestViewModel e:
                                foreach (var (r, off) in e.Readings.Zip(asLeft ? new[] { 0, 0.002, -0.002, 0.002, 0 } : new[] { 0, 0.002, -0.004, 0.006, -0.002 })) r.Reading = e.TestLoad + off;
                                break;
                            case ErrorOfIndicationTestViewModel e:
                                foreach (var (r, off) in e.Readings.Zip(asLeft ? new[] { 0.002, -0.002, 0.002, -0.002, 0.002 } : new[] { -0.002, 0.004, -0.004, 0.002, -0.006 })) r.Reading = r.TestLoad + off;
                                break;
                            case RepeatabilityTestViewModel e:
                                foreach (var (r, i) in e.Readings.Select((r, i) => (r, i))) r.Reading = e.TestLoad.Load.Value + (asLeft ? 0.002 : 0.004) * (i % 3 - 1);
                                break;
                        }
                    }
                    BarcodeNavigationTests.Next(navigation);
                }
                BarcodeNavigationTests.Current<FinalViewModel>(navigation).SaveAndClose(null);
                return UspAlroLiaNavigationTests.Queued(certificate.CertificateId);
            }

            var worksheet = Process(null);
            (worksheet.Name, worksheet.Code) = (item.Name, item.Code);
            var started = Navigation(worksheet, false);
            started.StartCertificate();
            var method = BarcodeNavigationTests.Current<MethodViewModel>(started);
            (method.OptionsPerformed, method.SelectedToleranceAnnex) = (UniqueOption.AsFoundAndAsLeft, ToleranceType.Customer);
            var suspended = Read(started, worksheet, false);
            Assert.Equal("Suspended", suspended.Status);

            // A new process reads the file back and resumes it: every stage's screens show the limits entered.
            var document = new XmlDocument();
            document.Load(suspended.FilePath);
            var read = Process(document);
            var resumed = Navigation(read, true);
            resumed.ResumeCertificate();
            var completed = Read(resumed, read, true);
            document.Load(completed.FilePath);
            var filed = (AccCertificate)factory.Deserialize(document, typeof(AccCertificate));

            Assert.Equal("Completed", completed.Status);
            Assert.All(shown, x => Assert.Equal(0.004, x.Value, 9));
            Assert.Equal(new[] { (IndicationResult.Pass, IndicationResult.Pass), (IndicationResult.Pass, IndicationResult.Pass), (IndicationResult.Pass, IndicationResult.Pass), (IndicationResult.Pass, IndicationResult.Pass), (IndicationResult.Fail, IndicationResult.Pass) },
                filed.ErrorOfIndication.Tests.Single().Readings.OrderBy(x => x.TestPoint).Select(x => (((ToleranceErrorOfIndicationReadingPoint)x.AsFound).ToleranceResult, ((ToleranceErrorOfIndicationReadingPoint)x.AsLeft).ToleranceResult)));
            var eccentricity = filed.Eccentricity.Tests.OfType<ToleranceEccentricityTest>().Single();
            Assert.Equal((IndicationResult.Fail, IndicationResult.Pass), (eccentricity.OverallAsFoundTestResult, eccentricity.OverallAsLeftTestResult));
            Assert.Equal((IndicationResult.Fail, IndicationResult.Pass), (filed.Repeatability.AllAsFoundToleranceResult, filed.Repeatability.AllAsLeftToleranceResult));
        }
    }
}
