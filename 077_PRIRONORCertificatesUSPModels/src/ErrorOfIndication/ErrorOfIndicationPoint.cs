/*
 * A tare and load pair for one error-of-indication point; both properties start null.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models.ErrorOfIndication
{
    public class ErrorOfIndicationPoint 
    {
        public NumberDisplay Tare { get; set; }
        public NumberDisplay Load { get; set; }
    }
}
