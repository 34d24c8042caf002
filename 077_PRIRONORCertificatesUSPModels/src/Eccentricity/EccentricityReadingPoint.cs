/*
 * One eccentricity measurement, as-found or as-left; the constructor creates Value, but Deviation
 * stays null until assigned.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models.Eccentricity
{
    public class EccentricityReadingPoint
    {
        public EccentricityReadingPoint()
        {
            Value = new NumberDisplay();
        }

        public NumberDisplay Value { get; set; }

        public NumberDisplay Deviation { get; set; }
    }
}
