using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.SortComparers;
using NorreRo.CommonUi.Services;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using Xunit;

namespace CommonUi.Tests
{
    /// <summary>
    /// The weight-set selection screen lists the sets in the default order.
    /// </summary>
    public class WeightSetOrderTests
    {
        private class Row : IWeightSetModel
        {
            public Row(string number, OpinionSeverity? severity = null) => (Dto, MessageSeverity) = (new WeightSetDto { WeightSetNumber = number }, severity);

            public bool IsEnabled { get; set; }
            public WeightSetDto Dto { get; }
            public OpinionSeverity? MessageSeverity { get; }
            public IEnumerable<OpinionMessage> Opinions => Enumerable.Empty<OpinionMessage>();
        }

        [Fact]
        public void Primary_then_explicitly_ordered_then_by_issue_date_and_sets_with_messages_last()
        {
            var severity = Enum.GetValues(typeof(OpinionSeverity)).Cast<OpinionSeverity>().Last();
            var withMessage = new Row("M", severity); withMessage.Dto.IssueDate = new DateTime(2019, 1, 1);
            var newer = new Row("B"); newer.Dto.IssueDate = new DateTime(2021, 1, 1);
            var older = new Row("A"); older.Dto.IssueDate = new DateTime(2020, 1, 1);
            var ordered = new Row("O"); ordered.Dto.Order = 2;
            var primary = new Row("P"); primary.Dto.IsPrimary = true;

            var sorted = new[] { withMessage, newer, ordered, older, primary }.OrderBy(x => x, DefaultComparer.Instance);

            Assert.Equal(new[] { "P", "O", "A", "B", "M" }, sorted.Select(x => x.Dto.WeightSetNumber));
        }
    }
}
