/*
 * Pairs a high-resolution decimal display value with a device display mode.
 */
using System;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class DisplayDetails
    {
        public DecimalDisplay HighResValue { get; set; }

        public DeviceDisplayMode Mode { get; set; }
    }
}
