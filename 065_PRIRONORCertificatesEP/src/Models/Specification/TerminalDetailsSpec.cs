/*
 * Records a terminal's asset number, model and serial number as serializable strings.
 */
namespace PRIRONOR.Certificates.EP.Models.Specification
{
    [System.Serializable]
    public class TerminalDetailsSpec
    {
        public string AssetNo { get; set; }

        public string Model { get; set; }

        public string SerialNo { get; set; }
    }
}
