/*
 * Holds version and id strings for five components, HMI, Loadcell, XRTCCore, Xupdater and OctoCSM;
 * MIDOptionsMappings maps it both ways with MIDOptionsSoftware by property name, so renaming a
 * property on one side leaves that member unmapped.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto
{
    public class MIDSoftwareDto
    {
        public string SortwareVersionHMI { get; set; }
        public string SortwareVersionLoadcell { get; set; }
        public string SortwareVersionXRTCCore { get; set; }
        public string SortwareVersionXupdater { get; set; }
        public string SortwareVersionOctoCSM { get; set; }
        public string SortwareIdHMI { get; set; }
        public string SortwareIdLoadcell { get; set; }
        public string SortwareIdXRTCCore { get; set; }
        public string SortwareIdXupdater { get; set; }
        public string SortwareIdOctoCSM { get; set; }
    }
}
