using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NorreRo.Core;
using NorreRo.Titrator.ViewModels;
using NorreRo.Titrator.ViewModels.MeasuredValue;
using NorreRo.Titrator.ViewModels.StrokeOfBurette;
using NorreRo.Titrator.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using ClassicScreens.Tests;
using Xunit;

namespace Classic.Tests
{
    public class TitratorNavigationTests
    {
        private static object Call(object vm, string method, params object[] args) =>
            vm.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, args);

        /// <summary> A test screen of the item (its screen order and pass), built as its screen factory hands it over. </summary>
        internal static T Run<T>(TitratorCertificate certificate, int order) where T : TitratorBaseTestRunViewModel
        {
            var screen = ClassicScreen.Of<T>(certificate).With("ScreenOrder", (int?)order).With("ScreenName", "Test").With("Language", new WpfNames.English())
                .With("Tests", new List<NorreRo.Core.ViewModels.BaseTestViewModel<ITitratorCertificate>>());
            screen.AvailableForOptions.Add(Options.AsFound);
            return screen;
        }

        /// <summary>
        /// A new titrator of each kind (T7, and a G20S, which no row named before) through the screens of its
        /// certificates.xml item: the device screen (a board in slot 1, a 20 mL specified volume), the equipment
        /// screen (balance and reference burette required and chosen), the board screen, the stroke of burette
        /// screen entered from it (its summary rows built from the new points), strokes of 10 mL read below and
        /// above nominal (9.98, 10.01 and 10.01 mL: mean 10.00, within 0.03: Pass; the summary row follows), the measured value, then the
        /// final screen's save to the queue: the entry is Completed.
        /// </summary>
        [Theory]
        [InlineData("T7")]
        [InlineData("G20S")]
        public void A_new_titrator_runs_from_the_board_screen_through_the_stroke_of_burette_to_a_completed_queue_entry(string model)
        {
            TitratorBoardOvenTests.Walk(model, new PRIRONOR.Certificates.Common.ArmService.Equipment[0], certificate =>
            {
                var board = Run<BoardTestRunViewModel>(certificate, 1);
                Assert.True(board.ShouldDisplay());
                board.InitializeViewModel();
                Call(board, "Save");

                var strokes = Run<BuretteTestRunBaseViewModel>(certificate, 1);
                Assert.True(strokes.ShouldDisplay());
                strokes.InitializeViewModel();
                var stroke = (BuretteTestViewModel)strokes.GetTests()[0];
                var summary = ((BuretteSummaryTestViewModel)strokes.GetTests().Last()).Readings.Single();
                (double zero, double maximal)[] entered = { (0.02, 10.0), (0.0, 10.01), (0.01, 10.02) };
                for (var i = 0; i < stroke.Readings.Count; i++)
                    (stroke.Readings[i].Reading, stroke.Readings[i].MaximalValue) = entered[i];
                Assert.Equal(IndicationResult.Pass, stroke.Result);
                Call(strokes, "Save");
                Assert.Equal(IndicationResult.Pass, summary.Result);
                Assert.Equal(IndicationResult.Pass, certificate.TestProcedures.BuretteTestProcedures.Single().ProcedureOverallResult);

                var measured = Run<MeasuredValueTestRunVM>(certificate, 1);
                Assert.True(measured.ShouldDisplay());
                measured.InitializeViewModel();
                var point = ((MeasuredValueTestVM)measured.GetTests().Single()).TestPoints.Single();
                for (var i = 0; i < 3; i++)
                    (point.Readings[i].ReferenceValue, point.Readings[i].SeriesValue) = (new[] { 19.9712, 19.9734, 19.9690 }[i], new[] { 19.9528, 19.9572, 19.9550 }[i]);
                Assert.Equal(IndicationResult.Pass, point.Summary.Result);
                Call(measured, "Save");

                return IndicationResult.Pass;
            });
        }
    }
}
