using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;

/// <summary>
///     Provides the context for a change of an indication value within a certain weighing range.
/// </summary>
/// <param name="Id">The unique identifier of the indication.</param>
/// <param name="Value">The unambiguous value of the indication.</param>
public abstract record class IndicationValueChangeContext(Guid Id, decimal Value);
