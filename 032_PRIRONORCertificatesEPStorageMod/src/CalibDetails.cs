/*
 * Holds the next calibration date, a note about it and free-text remarks, and is used as the
 * calibration notes on a certificate.
 */
using System;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class CalibDetails
    {
        public DateTime? NextCalibDate { get; set; }

        public string NextCalibNote { get; set; }

        public string Remarks { get; set; }
    }
}
