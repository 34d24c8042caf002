using System;
using System.Linq;
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels;
using NorreRo.CLV.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;
using static ClassicScreens.Tests.ClvNavigationTests;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV's results screen opened as the navigation opens it (its InitializeViewModel moves the certificate's option to
    /// Option1) after an as-left pass: the filed certificate holds the as-left uncertainty of the as-left readings.
    /// </summary>
    [Collection("CLV")]
    public class ClvAsLeftSummaryTests
    {
        [Fact]
        public void The_results_screen_opened_after_an_as_left_pass_files_the_as_left_uncertainty()
        {
            // The certificate id is ClvSummaryTests' (the queue stand-in keeps one entry an id).
            var (item, certificate) = ClvVehicleWalkTests.Start(60000, 20, DeviceType.VehicleScales_9, TypeOfInspection.Subsequent_A3, "TECH-032-CLV");
            var (navigation, entities) = Navigation(item, certificate);
            var selection = Entity<TestSelectionViewModel>(entities);
            selection.InitializeViewModel();
            (selection.PerformEccentricity, selection.PerformRepeatability, selection.PerformStrainLoad, selection.PerformErrorOfIndication) = (false, false, false, true);
            (selection.NumberOfErrorOfIndicationTestPoints, selection.PerformDecreasingErrorOfIndicationTest) = (2, false);
            XrScResumeTests.Save(selection);

            // The error of indication at 20 t and 40 t, read 39 980 kg as found and 40 040 kg as left.
            var filed = ClvSummaryTests.Filed(item, certificate, navigation, entities, pass =>
            {
                var eoi = new ErrorOfIndicationTestViewModel(ClvAsLeftResumeTests.Run<ErrorOfIndicationViewModel>(certificate, pass), 1, 2, false, 0);
                (eoi.IncreasingReadings[0].TestLoad, eoi.IncreasingReadings[1].TestLoad) = (20000, 40000);
                (eoi.IncreasingReadings[0].Reading, eoi.IncreasingReadings[1].Reading) = pass == Options.AsFound ? (20020, 39980) : (19980, 40040);
                eoi.SensivityAtZero = eoi.PassFailOptions.First(x => x.Value == PassFail.Pass);
                eoi.Save();
                if (pass == Options.AsFound)
                    return;
                // The navigation opens the results screen once the as-left pass is done (its lists as its constructor makes them).
                var results = Entity<ResultsViewModel>(entities);
                (results.InspectionResultsOptions, results.AsFoundOptions, results.TradeSectorOptions, results.TradeSubSectorOptions, results.SealStatuses, results.Translations) =
                    (new(), new(), new(), new(), new(), new TranslationDictionary());
                results.InitializeViewModel();
            });

            Assert.NotNull(filed.UncertaintyAsLeft);
            Assert.Equal(40040 * 5e-5 / Math.Sqrt(3), filed.UncertaintyAsLeft.WeightsComponentMax, 9);
        }
    }
}
