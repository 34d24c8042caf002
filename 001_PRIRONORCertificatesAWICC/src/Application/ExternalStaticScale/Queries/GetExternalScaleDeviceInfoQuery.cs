/*
 * Defines a MediatR request with no parameters. Its response describes the external scale device:
 * identification, last calibration date, readability and mass unit. Every field except the unit
 * may be null.
 */
using MediatR;
using PRIRONOR.TD.Contracts.Devices.Enums;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries;

public class GetExternalScaleDeviceInfoQuery : IRequest<ExternalScaleDeviceInfo>
{
}

public class ExternalScaleDeviceInfo
{
    public string? Manufacturer { get; set; }
    public string? SerialNumber { get; set; }
    public DateTime? LastCalibrationDate { get; set; }
    public decimal? Readability { get; set; }
    public MassUnitOfMeasure UnitOfMeasure { get; set; }
}
