/*
 * Stored external scale with manufacturer, serial number, resolution and an optional calibration
 * date; Id is the key by EF convention.
 */
using System;
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class ExternalScale
    {
        public int Id { get; set; }
        public string Manufacturer { get; set; }
        public string SerialNo { get; set; }
        public DateTime? CalibrationDate { get; set; }
        public decimal Resolution { get; set; }
    }
}
