/*
 * Pairs a nullable double with format strings and the text produced from them. Setting Actual or
 * Format recomputes Display through UpdateDisplay and SetDisplay. Setting Format2, Format3 or
 * Format4 recomputes only its own Display2, Display3 or Display4 from Actual. A Format that is
 * empty or equal to the default "F" is replaced, on the next display update, by one derived from
 * ActualValue. Equality, hashing and cloning use only Actual, Format and Display.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Utils;
using Extensions = PRIRONOR.Certificates.Common.Diagnostics.DebuggerExtensions;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class NumberDisplay : IComparable<NumberDisplay>, ICloneable, IEquatable<NumberDisplay>
    {
        #region [ Fields ] ===================================================================

        /// <summary>
        /// Placeholder format: SetDisplay treats a Format equal to this exactly like an unset one.
        /// </summary>
        private static readonly string DefaultFormat = "F";

        private double? _actual;

        private string _format2;
        private string _format3;
        private string _format4;

        private string _format = DefaultFormat;

        #endregion [ Fields ] ================================================================

        #region [ Constructors ] ===============================================================

        public NumberDisplay()
        {
        }

        /// <summary>
        /// Both setters run UpdateDisplay. After the Format assignment, Display uses the passed
        /// format, or a derived one when that format is null, empty or "F".
        /// </summary>
        public NumberDisplay(double? actual, string format)
        {
            Actual = actual;
            Format = format;
        }

        public NumberDisplay(DecimalNumberDisplay decimalNumberDisplay)
        {
            // A null argument leaves Actual null and Format at the default. Display is copied from
            // the source only when it has one; otherwise the text computed by the setters stays.
            Actual = decimalNumberDisplay?.Actual == null ? (double?)null : (double)decimalNumberDisplay.Actual;
            Format = decimalNumberDisplay?.Format;
            Display = decimalNumberDisplay?.Display ?? Display;
        }

        #endregion [ Constructors ] ============================================================

        #region [ Methods ] ====================================================================

        /// <summary>
        /// Sets the formatted string ONLY if the format string is set and matches the occurrence.
        /// Intentionally been passed a Nullable here because these values be referenced consistently
        /// in the WebClient and having a null check at some places and not others can be a real headache.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="occurrence">Occurrence value in the range of 1-4</param>
        public void SetDisplay(double? value, int occurrence = 1)
        {
            switch (occurrence)
            {
                case 1:
                    // Assigning Format here runs the Format setter, which re-enters SetDisplay
                    // with Actual. The next line then overwrites Display with the passed value
                    // formatted by the new format.
                    if (string.IsNullOrEmpty(Format) || string.Equals(Format, DefaultFormat))
                        Format = ActualValue.GetFullFormatString();

                    // A null value clears Display rather than formatting zero.
                    Display = value != null ? value.Value.ToString(Format) : null;
                    break;
                case 2:
                    // Slots 2 to 4 are written only when their format is set; otherwise the slot
                    // keeps its previous text.
                    if (!string.IsNullOrEmpty(Format2))
                        Display2 = value != null ? value.Value.ToString(Format2) : null;
                    break;
                case 3:
                    if (!string.IsNullOrEmpty(Format3))
                        Display3 = value != null ? value.Value.ToString(Format3) : null;
                    break;
                case 4:
                    if (!string.IsNullOrEmpty(Format4))
                        Display4 = value != null ? value.Value.ToString(Format4) : null;
                    break;
                default:
                    break;
            }
        }

        private void UpdateDisplay(int occurrence = 1)
        {
            SetDisplay(Actual, occurrence);
        }

        #endregion [ Methods ] =================================================================

        #region [ Properties ] =================================================================

        [XmlIgnore]
        [DebuggerDisplayExclude]
        public string DebuggerDisplay => Extensions.GetDebuggerDisplay(this);

        [XmlIgnore()]
        public double ActualValue { get { return Actual.GetValueOrDefault(); } set { Actual = value; } }

        public double? Actual
        {
            get { return _actual; }
            set
            {
                _actual = value;
                UpdateDisplay();
            }
        }

        public string Display { get; set; }

        /// <summary>
        /// Formatting string for the Format property
        /// </summary>
        [XmlAttribute]
        public string Format
        {
            get { return _format; }
            set
            {
                // Null or empty becomes "F", which the UpdateDisplay call that follows then swaps
                // for a derived format.
                _format = string.IsNullOrEmpty(value) ? DefaultFormat : value;
                UpdateDisplay();
            }
        }

        /// <summary>
        /// Format occurrence #2
        /// </summary>
        [XmlAttribute]
        public string Format2
        {
            get { return _format2; }
            set
            {
                // Empty becomes null, so SetDisplay skips slot 2; clearing the format this way
                // leaves Display2 holding its old text.
                _format2 = string.IsNullOrEmpty(value) ? null : value;
                UpdateDisplay(2);
            }
        }

        public string Display2 { get; set; }

        /// <summary>
        /// Format occurrence #3
        /// </summary>
        [XmlAttribute]
        public string Format3
        {
            get { return _format3; }
            set
            {
                _format3 = string.IsNullOrEmpty(value) ? null : value;
                UpdateDisplay(3);
            }
        }

        public string Display3 { get; set; }

        /// <summary>
        /// Format occurrence #4
        /// </summary>
        [XmlAttribute]
        public string Format4
        {
            get { return _format4; }
            set
            {
                _format4 = string.IsNullOrEmpty(value) ? null : value;
                UpdateDisplay(4);
            }
        }

        public string Display4 { get; set; }

        #endregion [ Properties ] ==============================================================

        #region [ Implemented Members ] ========================================================

        public int CompareTo(NumberDisplay obj)
        {
            // Compares ActualValue, so a null Actual sorts as 0. Formats and display text play no
            // part, and a null argument is dereferenced.
            return ActualValue.CompareTo(obj.ActualValue);
        }

        public int CompareTo(DecimalNumberDisplay obj)
        {
            return ActualValue.CompareTo(obj.ActualValue);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Dispatch checks exact runtime types, so an instance of a type derived from
            // NumberDisplay never compares equal here.
            if (obj.GetType() == typeof(DecimalNumberDisplay)) return Equals((DecimalNumberDisplay)obj);
            if (obj.GetType() != typeof(NumberDisplay)) return false;

            return Equals((NumberDisplay)obj);
        }

        public bool Equals(NumberDisplay other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Actual is compared through AlmostEqual, while Format and Display must match exactly.
            // Format2 to Format4 and their display text are ignored.
            return other._actual.AlmostEqual(_actual) &&
                   Equals(other._format, _format) &&
                   Equals(other.Display, Display);
        }

        public bool Equals(DecimalNumberDisplay other)
        {
            if (other == null) return false;

            // The double is converted to decimal and compared exactly; that conversion throws
            // OverflowException for NaN, infinities or magnitudes beyond decimal's range.
            return (decimal?)_actual == other.Actual &&
                   Equals(other.Format, _format) &&
                   Equals(other.Display, Display);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply by 397 wrap on overflow; each null part contributes 0.
            unchecked
            {
                int result = (_actual?.GetHashCode() ?? 0);
                result = (result * 397) ^ (_format?.GetHashCode() ?? 0);
                result = (result * 397) ^ (Display?.GetHashCode() ?? 0);
                return result;
            }
        }

        public object Clone()
        {
            // Only Actual and Format are copied. Display is recomputed by the constructor, and
            // Format2 to Format4 with their display text are not carried over.
            return new NumberDisplay(Actual, Format);
        }

        #endregion [ Implemented Members ] =====================================================

        #region [ Implicit Conversions ] =======================================================

        public static implicit operator double(NumberDisplay d)
        {
            // Both a null reference and a null Actual convert to 0.0.
            return d?.ActualValue ?? 0.0;
        }

        public static implicit operator double?(NumberDisplay d)
        {
            return d?.Actual;
        }

        public static implicit operator NumberDisplay(double d)
        {
            return new NumberDisplay { Actual = d };
        }

        public static implicit operator NumberDisplay(double? d)
        {
            // A null double? gives a null reference, not an instance with a null Actual.
            if (d.HasValue)
                return new NumberDisplay { Actual = d };

            return null;
        }

        public static implicit operator NumberDisplay(DecimalNumberDisplay d)
        {
            // Format is passed but Display is not, so the result's Display is recomputed, unlike
            // the DecimalNumberDisplay constructor, which copies it.
            if (d != null)
                return new NumberDisplay(d.Actual == null ? (double?)null : (double)d.Actual, d.Format);

            return null;
        }

        #endregion [ Implicit Conversion ] =====================================================
    }
}
