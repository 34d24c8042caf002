/*
 * Support frame entries for cleanliness, fixed feet and casters, with comments, each stored as
 * free text.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    public class SupportFrameDataModel
    {
        public string SupportFrameClean { get; set; }

        public string FixedFeet { get; set; }

        public string Casters { get; set; }

        public string Comments { get; set; }
    }
}
