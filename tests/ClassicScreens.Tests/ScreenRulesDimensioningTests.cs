using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Dimensioning.ViewModel;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models.Test;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A screen's rules as its Next asks them: a dynamic dimensioner's accuracy point marked not performed (its
    /// readings disabled) is left empty, while a performed point must be read.
    /// </summary>
    public class ScreenRulesDimensioningTests
    {
        private sealed class Point : BaseValidatingViewModel
        {
            public override void UpdateParentErrors() { }
            public override void UpdateParentMessages() { }
            public override IEnumerable<Message> GetChildMessages() => Enumerable.Empty<Message>();
        }

        [Fact]
        public void A_dimension_of_a_point_not_performed_may_stay_empty_and_one_performed_may_not()
        {
            _ = XrScResumeTests.Wpf.Value;
            var height = OptionalDimensionReadingViewModel.InitializeReading(new Point(), 20, 1, "cm",
                new Reading("0.0", null, null, "0.0", IndicationResult.NotCollected), 0.5, false);
            Assert.False(height.IsValid);

            height.ReadingNotPerformed = true;
            Assert.True(height.IsValid);

            height.ReadingNotPerformed = false;
            height.Reading = 20.5;
            Assert.True(height.IsValid);
        }
    }
}
