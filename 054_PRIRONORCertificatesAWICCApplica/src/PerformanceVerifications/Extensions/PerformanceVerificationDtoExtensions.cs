/*
 * Flattens a tree of question panels into a depth-first list that keeps only panels with
 * questions, giving each panel that lacks a header key its parent's key. The public method checks
 * the DTO and turns the lazy recursive walk into an array.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using System.Linq;
using System.Collections.Generic;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Extensions;

/// <summary>
/// Extension methods for the PerformanceVerificationDto class.
/// </summary>
public static class PerformanceVerificationDtoExtensions
{
    public static IReadOnlyCollection<PerformanceVerificationQuestionPanelDto> GetAllPanelsWithQuestions(
        this PerformanceVerificationDto dto)
    {
        if (dto is null) throw new ArgumentNullException(nameof(dto));

        return MapWithQuestionAnswers(dto.PanelQuestionItems)
              .ToArray();
    }

    internal static IEnumerable<PerformanceVerificationQuestionPanelDto> MapWithQuestionAnswers(
        IEnumerable<PerformanceVerificationQuestionPanelDto> panels, PerformanceVerificationQuestionPanelDto parent = null)
    {
        // A null or empty level ends that branch and yields nothing.
        if (panels is null || !panels.Any()) yield break;

        foreach (var panel in panels)
        {
            // if exists,return questions for panel
            if (panel.QuestionItems is not null && panel.QuestionItems.Any())
            {
                // A panel without its own header key is replaced in the output by a new panel
                // built from it that carries the direct parent's key, or null at the top level.
                var panelDto = !string.IsNullOrEmpty(panel.HeaderKey)
                    ? panel
                    : new PerformanceVerificationQuestionPanelDto(panel) { HeaderKey = parent?.HeaderKey };

                yield return panelDto;
            }

            // Sub-panels follow their parent and are searched even when the parent has no
            // questions.
            if (panel.SubPanels is not null && panel.SubPanels.Any())
                foreach (var child in MapWithQuestionAnswers(panel.SubPanels,
                                                             panel))
                    yield return child;
        }
    }
}
