/*
 * Stores repeatability-test options and test loads in an XML-serializable form and compares them
 * by value. Loads are held as one mandatory point plus a list of additional points.
 * MandatoryTestLoads is a write-only bridge that keeps just the first element of an assigned list,
 * and GetAllTestLoads merges both sorted by value. The constructor creates the additional list,
 * which IsEmpty and the equality check read without checking for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    public class AccRepeatabilitySettings 
    {
        public bool SkipRepeatabilityTests { get; set; }
        public bool AddRepeatabilityOptions { get; set; }

        /// <summary>
        /// IsNullable makes XmlSerializer write a null as an element marked xsi:nil rather than
        /// leaving it out.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public int? NumberOfAdditionalRepeatabilityPoints { get; set; }

        /// <summary>
        /// Used to remember the load inputs for repeatability
        /// </summary>
        public List<RepeatabilityReadingPoint> AdditionalTestLoads { get; set; }
        /// <summary>
        /// Reading always yields null; assigning a list keeps only its first element, or null for
        /// an empty list, in MandatoryTestLoad.
        /// </summary>
        public List<RepeatabilityReadingPoint> MandatoryTestLoads { get { return null; } set { MandatoryTestLoad = value.FirstOrDefault(); } }
        public RepeatabilityReadingPoint MandatoryTestLoad { get; set; }
        public bool SkipAsFoundRepeatabilityTest { get; set; }
        [XmlIgnore]
        public IEnumerable<RepeatabilityReadingPoint> GetAllTestLoads
        {
            get
            {
                // Both parts are required: with three additional loads but no mandatory one, the
                // result is empty.
                if (MandatoryTestLoad == null || AdditionalTestLoads == null)
                    return Enumerable.Empty<RepeatabilityReadingPoint>();

                var loads = new List<RepeatabilityReadingPoint>(AdditionalTestLoads);
                loads.Add(MandatoryTestLoad);
                // Loads are sorted ascending: additional loads of 50 and 10 with a mandatory load
                // of 30 come out as 10, 30, 50.
                return loads.OrderBy(x => x.Value);
            }
        }
        /// <summary>
        /// This is true only when no loads are set and every flag and the point count are at their
        /// defaults; FixRepeatabilityTestPoints is not consulted.
        /// </summary>
        [XmlIgnore]
        public bool IsEmpty
        { get { return AdditionalTestLoads.Count == 0 && MandatoryTestLoad == null && !SkipRepeatabilityTests && !AddRepeatabilityOptions && 
                       !NumberOfAdditionalRepeatabilityPoints.HasValue && !SkipAsFoundRepeatabilityTest; } }

        [XmlElement(IsNullable = true)]
        public bool? FixRepeatabilityTestPoints { get; set; }

        public AccRepeatabilitySettings()
        {
            AdditionalTestLoads = new List<RepeatabilityReadingPoint>();
        }

        public virtual bool Equals(AccRepeatabilitySettings other)
        {
            // The same reference short-circuits the field checks.
            if (this == other)
                return true;

            if(other == null)
                return false;


            // The static Equals on MandatoryTestLoad treats two nulls as equal and a single null
            // as unequal before calling the point's own Equals.
            return SkipRepeatabilityTests == other.SkipRepeatabilityTests &&
                   SkipAsFoundRepeatabilityTest == other.SkipAsFoundRepeatabilityTest &&
                   AddRepeatabilityOptions == other.AddRepeatabilityOptions &&
                   NumberOfAdditionalRepeatabilityPoints == other.NumberOfAdditionalRepeatabilityPoints &&
                   TestLoadsEquals(AdditionalTestLoads, other.AdditionalTestLoads) &&
                   Equals(MandatoryTestLoad, other.MandatoryTestLoad);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AccRepeatabilitySettings);
        }

        public override int GetHashCode()
        {
            var hashCode = AddRepeatabilityOptions.GetHashCode();
            hashCode = (hashCode*397) ^ SkipRepeatabilityTests.GetHashCode();
            hashCode = (hashCode*397) ^ SkipAsFoundRepeatabilityTest.GetHashCode();
            hashCode = (hashCode*397) ^ (NumberOfAdditionalRepeatabilityPoints != null
                ? NumberOfAdditionalRepeatabilityPoints.GetHashCode()
                : 0);
            hashCode = (hashCode*397) ^ (AdditionalTestLoads != null ? AdditionalTestLoads.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (MandatoryTestLoad != null ? MandatoryTestLoad.GetHashCode() : 0);
            return hashCode;
        }

        //In this object we only use repeatabilities. If load a profile and re-ran, the test loads are comming from the TestPoint history
        //and the use warning message due to differences but the differences are basically none.
        private bool TestLoadsEquals(IList<RepeatabilityReadingPoint> currentList, IList<RepeatabilityReadingPoint> otherList)
        {
            // Lists of different length differ; otherwise points are compared pairwise by
            // position, so the same loads in another order count as different.
            if (currentList.Count != otherList.Count)
                return false;

            for (var i = 0; i < currentList.Count; i++)
            {
                var current = currentList[i];
                var other = otherList[i];

                if (!current.Equals(other))
                    return false;
            }

            return true;
        }
    }
}
