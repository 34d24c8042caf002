/*
 * Describes a panel of performance verification questions as a tree. Each panel has a header key,
 * a position, sub-panels of the same type and its own question items. An internal constructor
 * builds a panel from an existing one.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos
{
    public class PerformanceVerificationQuestionPanelDto
    {

        public string HeaderKey { get; set; }

        public int Position { get; set; }

        /// <summary>
        /// Recursive: panels can nest to any depth, and the property may be null or empty.
        /// </summary>
        public IReadOnlyCollection<PerformanceVerificationQuestionPanelDto> SubPanels { get; set; }

        public IReadOnlyCollection<PerformanceVerificationQuestionDto> QuestionItems { get; set; }

        public PerformanceVerificationQuestionPanelDto()
        {

        }
        /// <summary>
        /// A shallow copy: SubPanels and QuestionItems are assigned by reference, so both panels
        /// share the same collections and question objects.
        /// </summary>
        internal PerformanceVerificationQuestionPanelDto(PerformanceVerificationQuestionPanelDto panel)
        {
            if (panel == null)
            {
                throw new ArgumentNullException(nameof(panel));
            }
            this.HeaderKey = panel.HeaderKey;
            this.Position = panel.Position;
            this.SubPanels = panel.SubPanels;
            this.QuestionItems = panel.QuestionItems;
        }

    }
}
