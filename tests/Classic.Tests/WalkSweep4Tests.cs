using NorreRo.Titrator.ViewModels.Tests;
using Xunit;

namespace Classic.Tests
{
    public class WalkSweep4Tests
    {
        /// <summary>
        /// A new T5 whose device screen leaves its board slots without a type (its rules allow it; the shipped settings
        /// give it no sensor board): the equipment selection creates no board procedure, so each board screen the
        /// navigation would show must be one it can enter; the walk goes on to the built-in burette's stroke screen.
        /// </summary>
        [Fact]
        public void A_titrator_with_no_board_typed_moves_on_past_the_board_screens_to_its_burette()
        {
            var certificate = TitratorRowRulesTests.NewT5();
            Assert.Empty(certificate.TestProcedures.BoardTestProcedures);
            for (var order = 1; order <= 4; order++)
            {
                var board = TitratorNavigationTests.Run<BoardTestRunViewModel>(certificate, order);
                if (board.ShouldDisplay())
                    board.InitializeViewModel();
            }
            var strokes = TitratorNavigationTests.Run<BuretteTestRunBaseViewModel>(certificate, 1);
            Assert.True(strokes.ShouldDisplay());
            strokes.InitializeViewModel();
        }
    }
}
