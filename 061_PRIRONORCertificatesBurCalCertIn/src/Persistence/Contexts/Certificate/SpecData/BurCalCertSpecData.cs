/*
 * Holds the specification data for a burette calibration certificate and is serialized with
 * Newtonsoft.Json, which leaves out null values. The device id and certificate code are not fields
 * of this class but live inside the inherited Specification object. Memo, location and customer
 * data are plain properties.
 */
namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.SpecData
{
    using System;
    using System.ComponentModel;
    using PRIRONOR.Certificates.Common.Models;
    using Newtonsoft.Json;
    using Customer.SpecData;
    using PRIRONOR.Certificates.Common.ArmService;

    [Serializable]
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class BurCalCertSpecData : SpecificationData
    {
        /// <summary>
        /// Version has no setter, so each instance reports this fixed value, even after
        /// deserialization.
        /// </summary>
        private const string CurrentVersion = "1.0.0";

        /// <summary>
        /// Specification is created here so that DeviceId and CertificateCode can be read or set
        /// right after construction.
        /// </summary>
        public BurCalCertSpecData()
        {
            this.Specification = new Specification();
        }

        public CustomerSpecData CustomerData { get; set; }
        public override string Version => CurrentVersion;

        public long DeviceId
        {
            get
            {
                return Specification.DeviceId;
            }

            set
            {
                Specification.DeviceId = value;
            }
        }

        public string CertificateCode
        {
            get
            {
                return Specification.Certificate;
            }

            set
            {
                Specification.Certificate = value;
            }
        }

        public string Memo { get; set; }

        public DeviceLocationSpecData DeviceLocation { get; set; }

        /// <summary>
        /// Left empty, so no change on the view model is checked.
        /// </summary>
        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
        }
    }
}
