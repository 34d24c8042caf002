/*
 * Carries one article's progress: its name and id, the description of the selected conveyor, its
 * dynamic test status, a calibration flag and per-lane progress items.
 */
using System.Collections.Generic;

#pragma warning disable 8618

namespace PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto
{
    public class ArticleProgressDto
    {
        public string ArticleName { get; set; }
        public string ArticleId { get; set; }
        public string SelectedConveyorDescription { get; set; }
        public ArticleTestStatusDto ArticleDynamicTestStatus { get; set; }
        public bool IsArticleCalibrated { get; set; }
        /// <summary>
        /// Warning 8618 is disabled and this property has no initializer, so it stays null until it
        /// is assigned.
        /// </summary>
        public IReadOnlyCollection<LaneProgressDto> LaneItems { get; set; }
    }
}
