using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// Used in Gravimetric Weighing Instrument Tolerance Assessment
    /// Used to capture the minimum weight
    /// </summary>
    [Serializable]
    public class MinimimWeight
    {

        /// <summary>
        /// Both stages start as NVLD so that a record with no captured points reads as "not
        /// captured", not as OK.
        /// </summary>
        public MinimimWeight()
        {
            AsFoundGwpMinimumWeightResult = IndicationResult.Invalid;
            AsLeftGwpMinimumWeightResult = IndicationResult.Invalid;
            SafetyFactors = new SafetyFactors();
            Points = new List<MinimumWeightMeasurement>();
        }

        /// <summary>
        /// The 5 safety factors used in the MPE tables to calculate the minimum weights
        /// </summary>
        [XmlElement("MinimimWeightSafetyFactors")]
        public SafetyFactors SafetyFactors { get; set; }

        /// <summary>
        /// The 3 results for each safety factor for the As Found and As Left stage of the assessment
        /// </summary>
        [XmlArray("MinimimWeightPoints")]
        [XmlArrayItem("MinimimWeightPoint")]
        public List<MinimumWeightMeasurement> Points { get; set; }

        /// <summary>
        /// If all the As Found at all safety factors minimum weight results are OK result is OK, if no As Found results have been captured this value is NVLD, any As Found results that generate 
        /// a Warning at any safety factor this value is a Warning otherwise this value is OUTOFLIMITS
        /// </summary>
        public IndicationResult AsFoundGwpMinimumWeightResult { get; set; }

        /// <summary>
        /// If all the As Left at all safety factors minimum weight results are OK result is OK, if no As Left results have been captured this value is NVLD, any As Left results that generate 
        /// a Warning at any safety factor this value is a Warning otherwise this value is OUTOFLIMITS
        /// </summary>
        public IndicationResult AsLeftGwpMinimumWeightResult { get; set; }

    }

    [Serializable]
    public class SafetyFactors
    {
        [XmlElement(IsNullable = true)]
        public double? MinimimWeightSafetyFactor1 { get; set; }
        [XmlElement(IsNullable = true)]
        public double? MinimimWeightSafetyFactor2 { get; set; }
        [XmlElement(IsNullable = true)]
        public double? MinimimWeightSafetyFactor3 { get; set; }
        [XmlElement(IsNullable = true)]
        public double? MinimimWeightSafetyFactor4 { get; set; }
        [XmlElement(IsNullable = true)]
        public double? MinimimWeightSafetyFactor5 { get; set; }

        /// <summary>
        /// Returns null for a null sequence, so callers must treat a missing set as null and not as
        /// empty factors.
        /// </summary>
        public static SafetyFactors CreataSafetyFactors(IEnumerable<double?> safetyFactors)
        {
            if (safetyFactors == null)
            {
                return null;
            }
            // There are only five factor properties, so a sixth value would have nowhere to go.
            if (safetyFactors.Count() > 5)
            {
                throw new ArgumentException("Number of Safety Factors exceeded number of properties");
            }
            var result = new SafetyFactors();
            int propId = 0;
            // The factors are sorted ascending, so MinimimWeightSafetyFactor1 is always the
            // smallest. For example, input {3, null, 1} gives Factor1 = null, Factor2 = 1, Factor3
            // = 3. OrderBy puts nulls first, and slots that get no value stay null.
            foreach (var factor in safetyFactors.OrderBy(x => x))
            {
                propId++;
                result.SetProperty("MinimimWeightSafetyFactor" + propId, factor);
            }
            return result;
        }

        /// <summary>
        /// The property name is built from a counter of 1 to 5, so renaming any
        /// MinimimWeightSafetyFactorN property breaks this lookup at run time.
        /// </summary>
        private void SetProperty(string propertyName, double? value)
        {
            var p = GetType().GetProperty(propertyName);
            // Convert.ChangeType takes the underlying double, because it cannot target
            // Nullable<double>. A null value passes through as null.
            p.SetValue(this, value.HasValue ? Convert.ChangeType(value.Value, Nullable.GetUnderlyingType(p.PropertyType)) : null, null);
        }
    }

    [Serializable]
    public class MinimumWeightMeasurement
    {
        public MinimumWeightMeasurement()

        {
            Accuracy = new NumberDisplay();
        }

        public int RangeNumber { get; set; }
        public NumberDisplay Accuracy { get; set; }
        public MinimumWeightAtPoints MinimWeightAsFound { get; set; }
        public MinimumWeightAtPoints MinimWeightAsLeft { get; set; }
    }


    /// <summary>
    /// Used in Gravimetric Weighing Instrument Tolerance Assessment
    /// Used to capture the minimum weight 
    /// </summary>
    [Serializable]
    public class MinimumWeightAtPoints
    {

        public MinimumWeightAtPoints()
        {
            MinimumWeightAtPoint1 = new MinimumWeightAtPoint();
            MinimumWeightAtPoint2 = new MinimumWeightAtPoint();
            MinimumWeightAtPoint3 = new MinimumWeightAtPoint();
            MinimumWeightAtPoint4 = new MinimumWeightAtPoint();
            MinimumWeightAtPoint5 = new MinimumWeightAtPoint();
        }

        public MinimumWeightAtPoint MinimumWeightAtPoint1 { get; set; }
        public MinimumWeightAtPoint MinimumWeightAtPoint2 { get; set; }
        public MinimumWeightAtPoint MinimumWeightAtPoint3 { get; set; }
        public MinimumWeightAtPoint MinimumWeightAtPoint4 { get; set; }
        public MinimumWeightAtPoint MinimumWeightAtPoint5 { get; set; }

        /// <summary>
        /// This uses the same rules as CreataSafetyFactors: null input gives null, at most five
        /// points are allowed, and points are placed in ascending SafetyFactor order. Each point is
        /// copied with BinaryClone, so the result shares no objects with the input.
        /// </summary>
        public static MinimumWeightAtPoints CreateMinimumWeightAtPoints(IEnumerable<MinimumWeightAtPoint> minimumWeightAtPoints)
        {
            if (minimumWeightAtPoints == null)
            {
                return null;
            }
            if (minimumWeightAtPoints.Count() > 5)
            {
                throw new ArgumentException("Number of Minimum Weight Points exceeded number of properties");
            }
            var result = new MinimumWeightAtPoints();
            int propId = 0;
            // Every point must have a non-null SafetyFactor, or this sort throws.
            foreach (var mp in minimumWeightAtPoints.OrderBy(x => x.SafetyFactor.ActualValue))
            {
                propId++;
                result.SetProperty("MinimumWeightAtPoint" + propId, mp.BinaryClone());
            }
            return result;
        }

        /// <summary>
        /// gets the minimum weight captured at the required safety factor
        /// </summary>
        /// <param name="safetyFactor">the safetyFactor to get the minimum weight for</param>
        /// <returns></returns>
        public MinimumWeightAtPoint GetMinimumWeightAtSafetyFactor(double safetyFactor)
        {
            // This searches slots 1 to 5 and returns the first slot whose SafetyFactor is
            // AlmostEqual to the argument, or null if no slot matches. A slot set to null makes
            // this throw.
            for (int i = 1; i < 6; i++)
            {
                var minimumWeightAtPoint = (MinimumWeightAtPoint)GetPropertyValue("MinimumWeightAtPoint" + i);
                if (minimumWeightAtPoint.SafetyFactor.AlmostEqual(safetyFactor))
                {
                    return minimumWeightAtPoint;
                }
            }
            return null;
        }
        /// <summary>
        /// The property name must match MinimumWeightAtPointN, with N from 1 to 5.
        /// </summary>
        private void SetProperty(string propertyName, MinimumWeightAtPoint value)
        {
            var p = GetType().GetProperty(propertyName);
            p.SetValue(this, Convert.ChangeType(value, p.PropertyType), null);
        }

        private object GetPropertyValue(string propertyName)
        {
            return GetType().GetProperty(propertyName).GetValue(this, null);
        }
    }

    [Serializable]
    public class MinimumWeightAtPoint
    {
        public MinimumWeightAtPoint()
        {
            SafetyFactor = new NumberDisplay();
        }

        /// <summary>
        /// The first argument becomes SafetyFactor even though it is named accuracy.
        /// </summary>
        private MinimumWeightAtPoint(NumberDisplay accuracy, NumberDisplay minimumWeight, bool exceedsMaxCapacity)
        {
            SafetyFactor = accuracy;
            MinimumWeight = minimumWeight;
            ExceedsMaxCapacity = exceedsMaxCapacity;
        }

        public NumberDisplay SafetyFactor { get; set; }
        public NumberDisplay MinimumWeight { get; set; }

        public bool ExceedsMaxCapacity { get; set; }

        public static MinimumWeightAtPoint Create(NumberDisplay safteyFactor, NumberDisplay minimumWeight, bool exceedsMaxCapacity)
        {

            return new MinimumWeightAtPoint(safteyFactor, minimumWeight, exceedsMaxCapacity);
        }

    }
}
