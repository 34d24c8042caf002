/*
 * Groups a manual-edit flag, the confirmation state and the range-switch flags into one record.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

public sealed record IndicationStateDto(bool ManualEditable, IndicationConfirmationStateDto ConfirmationState, IndicationRangeSwitchStateDto RangeSwitchState);
