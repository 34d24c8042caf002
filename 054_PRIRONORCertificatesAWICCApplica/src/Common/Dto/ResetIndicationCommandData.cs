/*
 * Holds one reset's data as an immutable positional record.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

/// <summary>
/// RangeNumber is nullable, so the data can have no range.
/// </summary>
public record ResetIndicationCommandData(int Position, decimal Value, bool Confirmed, DateTimeOffset TimeStamp, int? RangeNumber);
