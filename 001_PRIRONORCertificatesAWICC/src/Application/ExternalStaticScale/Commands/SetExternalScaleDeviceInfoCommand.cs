/*
 * MediatR request carrying the external scale's identity, calibration and measuring details. Its
 * validator checks the text lengths and requires readability and heaviest load to be positive.
 */
#nullable disable
using System;
using MediatR;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands
{


    public class SetExternalScaleDeviceInfoCommand : IRequest
    {
        public string Manufacturer { get; set; }
        public string SerialNumber { get; set; }
        public DateTime? LastCalibrationDate { get; set; }
        public decimal Readability { get; set; }
        public MassUnitOfMeasure UnitOfMeasure { get; set; }
        public decimal HeaviestLoad { get; set; }
    }
}
