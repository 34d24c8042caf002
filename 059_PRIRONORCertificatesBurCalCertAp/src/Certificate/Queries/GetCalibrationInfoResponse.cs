/*
 * Defines the success payload of GetCalibrationInfoQuery, which bundles the remarks with a
 * calibration date and a next-assessment date, each wrapped in Lockable.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Queries;

using System;
using MediatR;
using CSharpFunctionalExtensions;
using NorreRo.Common.Application.Titrators.Certificate.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

/// <summary>
/// As a positional record, two instances are equal when all three members are equal.
/// </summary>
public record GetCalibrationInfoResponse(RemarksDto Remarks, Lockable<DateTime> CalibrationDate,
                                         Lockable<DateTime> NextAssesmentDate)
{
}
