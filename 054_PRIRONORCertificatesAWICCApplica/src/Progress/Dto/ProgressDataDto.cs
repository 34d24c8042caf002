/*
 * Top-level progress result: all article items, a control-instrument flag, and whether every test
 * is completed.
 */
using System.Collections.Generic;

#pragma warning disable 8618

namespace PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto
{
    public class ProgressDataDto
    {
        public IReadOnlyCollection<ArticleProgressDto> ArticleItems { get; set; }
        public bool UseNonAWIControlInstrument { get; set; }
        public bool AllTestsCompleted { get; set; }
    }
}
