/*
 * One audited reading with its index, value, timestamp and restart reason.
 */
namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

using Domain.Common.ValueObjects;

public record AuditBuretteDriveReadingDto(
	long Index,
	decimal Value,
	DateTimeOffset Created,
	RestartTestReason RestartReason);
