/*
 * Identifier and version strings for the software components recorded for MID, with one Id
 * property and one Version property for each of five components.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MID
{
    public class MIDOptionsSoftwareDataModel
    {
        public string HMIId { get; set; }
        public string LoadcellId { get; set; }
        public string XRTCCCore4Id { get; set; }
        public string XUpdaterId { get; set; }
        public string OctoCSMId { get; set; }
        /// <summary>
        /// The versions list the components in the same order as the identifiers above.
        /// </summary>
        public string HMIVersion { get; set; }
        public string LoadcellVersion { get; set; }
        public string XRTCCCore4Version { get; set; }
        public string XUpdaterVersion { get; set; }
        public string OctoCSMVersion { get; set; }
    }
}
