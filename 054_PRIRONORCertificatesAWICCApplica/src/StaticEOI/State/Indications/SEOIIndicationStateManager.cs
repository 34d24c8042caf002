/*
 * Disables indications that lie well behind the furthest point the test has reached, by replacing
 * each with a copy whose IsEnabled is false, and returns the same DTO as an already completed
 * task.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State.Indications;

/// <summary>
/// Represents an evaluator for the state of SEOI indications.
/// </summary>
public class SEOIIndicationStateManager : StateManagerEvaluator<SEOIIndicationsStateDataDto>
{
    /// <inheritdoc />
    public override Task<SEOIIndicationsStateDataDto> EvaluateObjectState(SEOIIndicationsStateDataDto dto, CancellationToken cancellationToken = default)
    {
        if (dto == null) throw new ArgumentNullException(nameof(dto));
        // Position of the last confirmed indication in list order, or 0 when none is confirmed.
        int lastConfirmed = dto.Indications.LastOrDefault(d => d.State.ConfirmationState.Confirmed)?.Value.Position ?? 0;
        var list = dto.Indications.Where(c => c.Value.Position <= lastConfirmed).ToList();
        // Loops over list indexes, not positions: with last confirmed 5 and current 3 the bound is
        // 5 - 2 = 3, so indexes 0 to 2 are disabled, and a bound of 2 or less disables none.
        for (int i = 0; i < Math.Max(lastConfirmed, dto.CurrentPosition) - 2; i++)
        {
            dto.Indications[i] = dto.Indications[i] with {IsEnabled = false};
        }
        return Task.FromResult(dto);
    }
}
