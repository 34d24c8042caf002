/*
 * Holds the choices for an error-of-indication test as an XML-serializable object: six flags, an
 * optional count of extra points, and a list of specialized points. The parameterless constructor
 * supplies an empty list, which XmlSerializer and the full constructor both rely on. Equality and
 * the hash cover only the scalar options, and the point list plays no part in either.
 * TestOIMLMaxPoints counts for equality but not for the hash, so equal objects still hash alike.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    public class ErrorOfIndicationSettings
    {
        public ErrorOfIndicationSettings()
        {
            // Starting with an empty list lets deserialization and AddRange fill it without a null
            // check.
            SpecializedErrorOfIndicationPoints = new List<ErrorOfIndicationPoint>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the list exists before AddRange copies
        /// the supplied points into it; a null sequence makes AddRange throw.
        /// </summary>
        public ErrorOfIndicationSettings(bool testOimlAtMinPoint, 
            bool testPointAt10OfMaxCapacity, 
            bool testAtOimlmpeSwitchingPoints,
            bool performDecreasingMeasurements, 
            bool addCustomTestPoints, 
            int? selectedNumberOfAdditionalErrorOfIndicationPoints,
            bool testOIMLMaxPoints,
            IEnumerable<ErrorOfIndicationPoint> specializedErrorOfIndicationPoints) : this()
        {
            TestOIMLMaxPoints = testOIMLMaxPoints;
            TestOIMLAtMinPoint = testOimlAtMinPoint;
            TestPointAt10OfMaxCapacity = testPointAt10OfMaxCapacity;
            TestAtOIMLMPESwitchingPoints = testAtOimlmpeSwitchingPoints;
            PerformDecreasingMeasurements = performDecreasingMeasurements;
            AddCustomTestPoints = addCustomTestPoints;
            SelectedNumberOfAdditionalErrorOfIndicationPoints = selectedNumberOfAdditionalErrorOfIndicationPoints;
            SpecializedErrorOfIndicationPoints.AddRange(specializedErrorOfIndicationPoints);
        }

        public List<ErrorOfIndicationPoint> SpecializedErrorOfIndicationPoints { get; set; }

        public bool TestOIMLMaxPoints { get; set; }

        public bool TestOIMLAtMinPoint { get; set; }

        public bool TestPointAt10OfMaxCapacity { get; set; }

        public bool TestAtOIMLMPESwitchingPoints { get; set; }

        public bool PerformDecreasingMeasurements { get; set; }

        public bool AddCustomTestPoints { get; set; }

        /// <summary>
        /// With IsNullable set, a null count is written as an element marked xsi:nil instead of
        /// being left out, so it reads back as null.
        /// </summary>
        [XmlElement(IsNullable= true)]
        public int? SelectedNumberOfAdditionalErrorOfIndicationPoints { get; set; }

        /// <summary>
        /// Returns true for the same instance and false for null, otherwise compares field by
        /// field; the nullable count uses lifted ==, so two nulls match but null and 0 do not.
        /// </summary>
        public virtual bool Equals(ErrorOfIndicationSettings other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return other != null &&
                   TestOIMLMaxPoints == other.TestOIMLMaxPoints &&
                   TestOIMLAtMinPoint == other.TestOIMLAtMinPoint && 
                   TestPointAt10OfMaxCapacity == other.TestPointAt10OfMaxCapacity && 
                   TestAtOIMLMPESwitchingPoints == other.TestAtOIMLMPESwitchingPoints &&
                   PerformDecreasingMeasurements == other.PerformDecreasingMeasurements && 
                   AddCustomTestPoints == other.AddCustomTestPoints &&
                   SelectedNumberOfAdditionalErrorOfIndicationPoints == other.SelectedNumberOfAdditionalErrorOfIndicationPoints;
        }

        public override bool Equals(object obj)
        {
            // A null or an object of another type becomes null through as, so the result is false.
            return Equals(obj as ErrorOfIndicationSettings);
        }

        public override int GetHashCode()
        {
            // Each step multiplies by 397 and XORs in the next field, wrapping on overflow; e.g.
            // TestOIMLAtMinPoint true and TestPointAt10OfMaxCapacity false start at (1*397)^0 =
            // 397, which becomes 157609 before the next XOR.
            unchecked
            {
                int hashCode = (TestOIMLAtMinPoint.GetHashCode() * 397) ^ 
                    TestPointAt10OfMaxCapacity.GetHashCode();
                hashCode = (hashCode * 397) ^ TestAtOIMLMPESwitchingPoints.GetHashCode();
                hashCode = (hashCode * 397) ^ PerformDecreasingMeasurements.GetHashCode();
                hashCode = (hashCode * 397) ^ AddCustomTestPoints.GetHashCode();
                hashCode = (hashCode * 397) ^ (SelectedNumberOfAdditionalErrorOfIndicationPoints == null ? 0 : SelectedNumberOfAdditionalErrorOfIndicationPoints.GetHashCode());
                return hashCode;
            }
        }
    }
}
