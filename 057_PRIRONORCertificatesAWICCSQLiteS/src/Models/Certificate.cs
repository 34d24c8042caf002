using System;
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    /// <summary>
    /// Stored header data of one calibration certificate.
    /// </summary>
    public class Certificate
    {
        /// <summary>
        /// The unique identifier of the certificate model.
        /// </summary>
        public string CertificateId { get; set; }
        /// <summary>
        /// The ID of the technician who requested the certificate generation.
        /// </summary>
        public string TechnicianId { get; set; }
        /// <summary>
        /// The date and time of the Certificate object creation.
        /// </summary>
        public DateTime Created { get; set; }
        /// <summary>
        /// The unique certificate code/reference.
        /// </summary>
        public string CertificateCode { get; set; }
        /// <summary>
        /// The temperature coefficient specifying the increase of the weighing
        /// instrument error with lower temperature.
        /// </summary>
        public decimal? TempCoeff { get; set; }
        /// <summary>
        /// Temperature range on site.
        /// </summary>
        public decimal? TempRangeOnSite { get; set; }
        /// <summary>
        /// The unit of measurement of the actual temperature coefficient (TempCoeff property).
        /// </summary>
        public string TempUom { get; set; }
        /// <summary>
        /// Include measurement uncertainty in repeatability test
        /// </summary>
        public bool IncUncInUse { get; set; }
        /// <summary>
        /// Value indicating whether the customer tolerances configuration will be used
        /// </summary>
        public bool UseCustomTol { get; set; }
        /// <summary>
        /// Should the formula for calculation of the As Found error be applied?
        /// </summary>
        public bool DoAsFound { get; set; }
        /// <summary>
        /// Should the calibration movement verification be executed?
        /// </summary>
        public bool UseCmv { get; set; }
        /// <summary>
        /// The name of the checkweighing service provider (i.e. the company for which 
        /// performance test had been undertaken).
        /// </summary>
        public string ServiceProvider { get; set; }
    }
}
