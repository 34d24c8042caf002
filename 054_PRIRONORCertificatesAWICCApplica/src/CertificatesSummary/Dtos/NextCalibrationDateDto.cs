/*
 * Pairs a nullable next calibration date with free-text notes, so the date may be absent.
 */
using System;


namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Dtos
{
    public class NextCalibrationDateDto
    {
        public DateTime? NextCalibrationDate { get; set; }
        public string NextCalibrationDateNotes { get; set; }
    }
}
