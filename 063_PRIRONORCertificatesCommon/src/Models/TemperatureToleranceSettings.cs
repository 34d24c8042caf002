/*
 * Temperature tolerance settings with optional smart cal values for four test points (70, 100, 130
 * and 160), each a value with plus and minus tolerances. SmartCalDataAvailable reports whether at
 * least one of those points is complete.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    public class TemperatureToleranceSettings
    {
        public long ToleranceAbove { get; set; }
        public long ToleranceBelow { get; set; }
        public string UnitOfMeasure { get; set; }
        public double TemperatureReadability { get; set; }

        /// <summary>
        /// Moisturec smart cal information.
        /// </summary>
        public double? MoisturecSmartCalReadabilityValue { get; set; }
        /// <summary>
        /// Each smart cal value is nullable, so missing data stays distinct from zero.
        /// </summary>
        public double? MoisturecSmartCalTestTempValue { get; set; }
        public double? MoisturecSmartCalTestTimeValue { get; set; }
        public double? MoisturecSmartCalTest70Value { get; set; }
        public double? MoisturecSmartCalTest70TolValuePlus { get; set; }
        public double? MoisturecSmartCalTest70TolValueMinus { get; set; }
        public double? MoisturecSmartCalTest100Value { get; set; }
        public double? MoisturecSmartCalTest100TolValuePlus { get; set; }
        public double? MoisturecSmartCalTest100TolValueMinus { get; set; }
        public double? MoisturecSmartCalTest130Value { get; set; }
        public double? MoisturecSmartCalTest130TolValuePlus { get; set; }
        public double? MoisturecSmartCalTest130TolValueMinus { get; set; }
        public double? MoisturecSmartCalTest160Value { get; set; }
        public double? MoisturecSmartCalTest160TolValuePlus { get; set; }
        public double? MoisturecSmartCalTest160TolValueMinus { get; set; }

        /// <summary>
        /// Computed on each read and not serialized.
        /// </summary>
        [XmlIgnore()]
        public bool SmartCalDataAvailable
        {
            get
            {
                // The nested checks fall through to false only when every test point lacks at
                // least one of its value, minus or plus tolerance. Example: 70 has a value but no
                // minus tolerance, 100 and 130 are empty, and 160 has all three; the first three
                // checks pass on, the fourth fails, so the result is true.
                if (MoisturecSmartCalTest70Value == null || MoisturecSmartCalTest70TolValueMinus == null || MoisturecSmartCalTest70TolValuePlus == null)
                {
                    if (MoisturecSmartCalTest100Value == null || MoisturecSmartCalTest100TolValueMinus == null || MoisturecSmartCalTest100TolValuePlus == null)
                    {
                        if (MoisturecSmartCalTest130Value == null || MoisturecSmartCalTest130TolValueMinus == null || MoisturecSmartCalTest130TolValuePlus == null)
                        {
                            if (MoisturecSmartCalTest160Value == null || MoisturecSmartCalTest160TolValueMinus == null || MoisturecSmartCalTest160TolValuePlus == null)
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }
    }
}
