/*
 * Records carry the data for changing one indication value in a static eccentricity definition:
 * the entry Id, the new value, its weighing range and the services used to evaluate it. Both
 * concrete records forward their shared fields to the abstract base, and the audited one also
 * carries a reason.
 */
using System;
using PRIRONOR.Certificates.AWICC.Domain.Services.Common;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;

/// <summary>
/// ConfirmValue defaults to true when a caller omits it.
/// </summary>
public abstract record IndicationValueChangeContext (
  Guid Id,
  decimal Value,
  WeighingRangeId RangeId,
  IAwiccIndicationService IndicationService,
  IStaticEccentricityCalculationService Calculations,
  bool ConfirmValue = true
);

/// <summary>
/// Same data as the base with no audit reason.
/// </summary>
public sealed record RoundingValueChangeContext (
  Guid Id,
  decimal Value,
  WeighingRangeId RangeId,
  IAwiccIndicationService IndicationService,
  IStaticEccentricityCalculationService Calculations,
  bool ConfirmValue = true
) : IndicationValueChangeContext (Id, Value, RangeId, IndicationService, Calculations, ConfirmValue);

/// <summary>
/// Audited value change of indication.
/// </summary>
public sealed record AuditedRoundingValueChangeContext (
  Guid Id,
  decimal Value,
  WeighingRangeId RangeId,
  string AuditReason,
  IAwiccIndicationService IndicationService,
  IStaticEccentricityCalculationService Calculations,
  bool ConfirmValue = true
) : IndicationValueChangeContext (Id, Value, RangeId, IndicationService, Calculations, ConfirmValue);
