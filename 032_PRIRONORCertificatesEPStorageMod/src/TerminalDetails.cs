/*
 * Holds a terminal's asset number, model and serial number.
 */
using System;
namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class TerminalDetails
    {
        public string AssetNo { get; set; }

        public string Model { get; set; }

        public string SerialNo { get; set; }
    }
}
