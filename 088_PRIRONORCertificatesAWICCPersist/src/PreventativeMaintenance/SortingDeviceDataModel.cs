/*
 * Entries for the reject device and the reject bin, with comments, stored as text.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    public class SortingDeviceDataModel
    {
        public string RejectDevice { get; set; }

        public string RejectBin { get; set; }

        public string Comments { get; set; }
    }
}
