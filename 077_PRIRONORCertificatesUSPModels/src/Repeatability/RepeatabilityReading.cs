/*
 * One repeatability reading, with its test point number and value; the constructor creates Value,
 * so it is not null on a new instance.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models.Repeatability
{
    public class RepeatabilityReading
    {
        public RepeatabilityReading()
        {
            Value = new NumberDisplay();
        }

        public int TestPoint { get; set; }
        public NumberDisplay Value { get; set; }

        public bool ValueGotFocus { get; set; }
    }
}
