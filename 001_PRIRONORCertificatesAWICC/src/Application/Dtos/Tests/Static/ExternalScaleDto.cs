/*
 * Data carrier for an external scale: its maker, serial number, optional last calibration date and
 * readability.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Static
{
    public class ExternalScaleDto
    {
        public string Manufacturer { get; set; }
        public string SerialNumber { get; set; }
        public DateTime? LastCalibrationDate { get; set; }
        public decimal Readability { get; set; }

    }
}
