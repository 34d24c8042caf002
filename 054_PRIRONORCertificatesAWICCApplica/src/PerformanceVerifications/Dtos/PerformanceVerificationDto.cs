using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;

/// <summary>
/// Represents the data transfer object for performance verification.
/// </summary>
public class PerformanceVerificationDto
{
    /// <summary>
    /// Represents the timestamp at which the performance verification was completed.
    /// </summary>
    public DateTimeOffset? CompletedTimestamp { get; set; }

    /// <summary>
    /// Represents a flag indicating whether a performance verification has been completed.
    /// </summary>
    public bool IsCompleted { get; set; }

    /// <summary>
    /// Represents a collection of PerformanceVerificationQuestionPanelDto objects.
    /// </summary>
    public IReadOnlyCollection<PerformanceVerificationQuestionPanelDto> PanelQuestionItems { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="PerformanceVerificationDto"/> class.
    /// </summary>
    public PerformanceVerificationDto()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PerformanceVerificationDto"/> class with the specified questions.
    /// </summary>
    /// <param name="questions">A collection of performance verification question panels.<see cref="PerformanceVerificationQuestionPanelDto"/></param>
    public PerformanceVerificationDto(IReadOnlyCollection<PerformanceVerificationQuestionPanelDto> questions) =>
        PanelQuestionItems = questions;
}
