using System.Linq;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV's test screens as the classic flow walks them (their view models need WPF, which does not
    /// load here): the weight sets chosen after the test selection, then each test screen once as found,
    /// the decision, and once more as left; each screen registers itself in that order and takes the
    /// first of its kind as the as-found one.
    /// </summary>
    public class ClvTestScreensTests
    {
        [Fact]
        public void Each_test_screen_stands_as_found_before_the_decision_and_as_left_after_it()
        {
            var screens = ModuleHost.Item("CLV").Screens.Items.ToList();
            var decision = screens.FindIndex(x => x.Name == "Decision");

            Assert.Equal("Equipment", screens[screens.FindIndex(x => x.Name == "TestSelection") + 1].Name);
            var asFound = screens.Take(decision).Where(x => x.Type == NorreRo.Core.ScreenType.Test).ToList();
            var asLeft = screens.Skip(decision + 1).Where(x => x.Options == "AsLeft").ToList();
            Assert.Equal(new[] { "Eccentricity", "Repeatability", "ErrorOfIndication", "ErrorOfIndicationStrain", "StrainLoad", "Performance", "DeviceConfiguration", "PendingQuestions" },
                asFound.Select(x => x.Name));
            Assert.All(asFound, x => Assert.Equal("AsFound", x.Options));
            Assert.Equal(asFound.Select(x => x.ViewModel), asLeft.Select(x => x.ViewModel));
        }
    }
}
