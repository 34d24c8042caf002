/*
 * Turns an article's dynamic test status into a status string plus a progress text. The progress
 * text is either the completion message or the list of lane/conveyor positions that are still
 * incomplete.
 */
using System;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace NorreRo.AWICC.Screens.Progress.ViewModel
{
    public sealed class ArticleDynamicTestingViewModel
    {
        public string Status { get; }
        public IChangeableString TestingProgressText { get; }

        internal ArticleDynamicTestingViewModel(ArticleTestStatusDto dto,ProgressTranslations translations)
        {
            if (dto == null) throw new ArgumentNullException("dto");
            if (translations == null) throw new ArgumentNullException("translations");

            Status = dto.Status;
            // A completed article skips building the position list entirely.
            if (dto.IsCompleted)
            {
                TestingProgressText = ChangeableString.Create(translations, t => t.DynamicTestingArticleCompletion);
                return;
            }

            // Each incomplete position becomes a tuple of lane, conveyor and a translated
            // "L{lane}/C{position}" label. The third element is unnamed and is read as Item3.
            IList<(int LaneNumber, int ConveyorNumber, IChangeableString)> status = dto.IncompletePositions.Select(x =>
            (
                x.Lane, x.Position,ChangeableString.Create(translations,
                t => string.Format(CultureInfo.CurrentCulture, t.LaneConveyorPosition, x.Lane, x.Position))
            )).ToList();

            var groupedByLane = status.GroupBy(x => x.LaneNumber).ToList();
            var groupedByConveyor = status.GroupBy(x => x.ConveyorNumber).ToList();
            string formattedIncompletePositions;

            // Positions spread over more than one lane and more than one conveyor are shown as one
            // line per lane after two line breaks; for example (1,1),(1,2),(2,1) gives "L1/C1,
            // L1/C2" and then "L2/C1". In this branch each label's Value is read once, at this
            // point.
            if (groupedByLane.Count > 1 && groupedByConveyor.Count > 1)
            {
                formattedIncompletePositions =
                    Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, groupedByLane.Select(g => string.Join(", ",g.Select(x=>x.Item3.Value))));
            }
            else
            {
                // With a single lane, a single conveyor, or no positions at all (which gives an
                // empty result), everything is joined on one comma-separated line.
                formattedIncompletePositions = string.Join(", ", groupedByLane.SelectMany(g => g.Select(x => x.Item3)));
            }

            TestingProgressText = ChangeableString.Create(translations,t => string.Format(CultureInfo.CurrentCulture,t.DynamicTestingArticleProgress,formattedIncompletePositions));
        }
    }
}
