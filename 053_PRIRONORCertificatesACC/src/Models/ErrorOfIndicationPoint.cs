/*
 * Holds one error-of-indication point as a tare and a load, tagged with its PointType.
 */
using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    public class ErrorOfIndicationPoint
    {
        public NumberDisplay Tare      { get; set; }
        public NumberDisplay Load      { get; set; }
        public PointType     PointType { get; set; }
    }
}
