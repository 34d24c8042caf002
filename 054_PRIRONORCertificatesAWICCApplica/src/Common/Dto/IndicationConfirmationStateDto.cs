/*
 * An immutable record pairing a confirmation flag with its timestamp.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

public sealed record IndicationConfirmationStateDto(bool Confirmed, DateTimeOffset Timestamp);
