/*
 * Serializable specification data for a TCC certificate, holding its optional sections: device
 * location, customer contact, equipment set, coulometer board flags and memo. The device id and
 * certificate code are stored on the inherited Specification object rather than in fields of their
 * own.
 */
using System;

using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;

using Newtonsoft.Json;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Models
{
    [Serializable]
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class TccSpecData : SpecificationData
    {
        private const string CurrentVersion = "1.0.0";

        public TccSpecData()
        {
            // The Specification is created here so that DeviceId and CertificateCode can read and
            // write through it without a null check.
            Specification = new Specification();
        }

        public DeviceLocationSpecData DeviceLocation { get; set; }

        public CustomerSpecData CustomerData { get; set; }

        public EquipmentSetSpecData EquipmentSet { get; set; }

        public CoulometerBoardSpecData CoulometerBoardSpecData { get; set; }

        public override string Version => CurrentVersion;

        /// <summary>
        /// Reads and writes Specification.DeviceId.
        /// </summary>
        public long DeviceId
        {
            get { return Specification.DeviceId; }
            set { Specification.DeviceId = value; }
        }

        public string CertificateCode
        {
            // Stored in Specification.Certificate.
            get { return Specification.Certificate; }
            set { Specification.Certificate = value; }
        }

        public string Memo { get; set; }

        public override void VerifyChanges(global::System.ComponentModel.INotifyPropertyChanged viewModel)
        {
        }
    }
}
