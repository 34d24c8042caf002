/*
 * Pairs a component's identifier with its test stage as one immutable value.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace NorreRo.TCC.Screens.ProgressScreen.Models;

/// <summary>
/// Record equality requires both ComponentId and Stage to match.
/// </summary>
public record TestActionsData(ComponentId ComponentId, TestStage Stage);
