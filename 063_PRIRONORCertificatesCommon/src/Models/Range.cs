/*
 * Holds one weighing range of a device: its max capacity, readability, verification value and
 * number. The owning device is left out of XML serialization and is supplied by the constructor or
 * by SetDevice. Previous and Next find this range by reference identity in the device's Ranges
 * list and return its neighbours. They return null when the device or the list is missing, when
 * this range is not in the list, or when it sits at that end. Equality compares the number, the
 * three values within a tolerance, and the device.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable]
    public class Range : IFilterableItem
    {
        private NumberDisplay _maxCapacity;

        public Range()
        { }

        public Range(ICertificateWeighingDevice associatedDevice)
        {
            Device = associatedDevice;
        }

        /// <summary>
        /// Device is XmlIgnore, so a deserialized range has no device until this is called, and
        /// Previous and Next return null until then.
        /// </summary>
        public void SetDevice(ICertificateWeighingDevice device)
        {
            Device = device;
        }

        [XmlIgnore]
        public virtual ICertificateWeighingDevice Device { get; private set; }

        [XmlIgnore]
        public Func<bool> IgnoreFiltering { get; set; }

        public virtual NumberDisplay MaxCapacity
        {
            get
            {
                return _maxCapacity;
            }
            set
            {
                _maxCapacity = value;
            }
        }
        public NumberDisplay Readability { get; set; }

        public NumberDisplay Verification { get; set; }

        public int Number { get; set; }

        #region Heading

        [XmlIgnore]
        public Range Previous
        {
            get { return FindPrev(); }
        }
        [XmlIgnore]
        public Range Next
        {
            get { return FindNext(); }
        }

        private int? FindMyIndex()
        {
            if (Device == null || Device.Ranges == null)
                return null;
            for (var i = 0; i < Device.Ranges.Count; i++)
            {
                // Identity is used instead of Equals, so another range holding the same values is
                // not mistaken for this one.
                if (ReferenceEquals(Device.Ranges[i], this))
                    return i;
            }
            return null;
        }

        private Range FindPrev()
        {
            if (Device == null || Device.Ranges == null)
                return null;
            // prev trails the loop by one element. With Ranges [A, B, C], calling this on B
            // returns A. Calling it on A returns the initial null.
            Range prev = null;
            for (var i = 0; i < Device.Ranges.Count; i++)
            {
                if (ReferenceEquals(Device.Ranges[i], this))
                    return prev;
                prev = Device.Ranges[i];
            }
            return null;
        }

        private Range FindNext()
        {
            if (Device == null || Device.Ranges == null)
                return null;
            // The flag is set on the match, so the next pass returns the following element. For C
            // in [A, B, C] the loop ends and null is returned.
            var isNext = false;
            for (var i = 0; i < Device.Ranges.Count; i++)
            {
                if (isNext)
                    return Device.Ranges[i];
                if (ReferenceEquals(Device.Ranges[i], this))
                    isNext = true;
            }
            return null;
        }

        #endregion Heading

        /// <summary>
        /// The base version returns MaxCapacity whatever overrideFiltering is; derived classes may
        /// override it.
        /// </summary>
        public virtual NumberDisplay GetMaxCapacity(bool overrideFiltering)
        {
            return MaxCapacity;
        }

        public virtual bool Equals(Range other)
        {
            // Reference equality short-circuits first. Otherwise the number must match exactly,
            // the display values must match through AlmostEqual, and the devices must match
            // through Device's own Equals.
            return ReferenceEquals(this, other) || (other != null
                                                    && Number == other.Number
                                                    && MaxCapacity.AlmostEqual(other.MaxCapacity)
                                                    && Readability.AlmostEqual(other.Readability)
                                                    && Verification.AlmostEqual(other.Verification)
                                                    && Device.Equals(other.Device));
        }

        public override bool Equals(Object obj)
        {
            // Any object that is not a Range becomes null through the as cast, so the result is
            // false.
            return Equals(obj as Range);
        }

        /// <summary>
        /// Every property in the hash is mutable. Changing one while the range sits in a hash set
        /// or dictionary key makes it unreachable there. The numeric values are left out, as Equals
        /// compares them with a tolerance.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiply wrap on overflow instead of throwing.
            unchecked
            {
                // ReSharper disable NonReadonlyFieldInGetHashCode
                var hashCode = Device.GetHashCode();
                hashCode = (hashCode * 397) ^ Number.GetHashCode();
                return hashCode;
                // ReSharper restore NonReadonlyFieldInGetHashCode
            }
        }
    }
}
