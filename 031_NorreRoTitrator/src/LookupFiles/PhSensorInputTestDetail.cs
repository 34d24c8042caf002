/*
 * Test detail for pH sensor input, holding impedance test points and two-sensor test conditions.
 * ImpedanceTestDetail adds a version window whose ends can each be open or closed, and checks
 * whether a version fits and whether a model name is allowed.
 */
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Titrator.LookupFiles
{
    public class PhSensorInputTestDetail : TestDetail
    {
        public List<ImpedanceTestDetail> ImpedanceTests { get; set; }

        [System.Xml.Serialization.XmlArrayItem("TestCondition")]
        public List<string> TwoSensorInputTestConditions { get; set; }
    }

    public class ImpedanceTestDetail : TestPoint
    {
        public int? AllowedVersionMin { get; set; }
        public bool? MinInclusive { get; set; }

        public int? AllowedVersionMax { get; set; }
        public bool? MaxInclusive { get; set; }

        public bool? OmitVersionCheck { get; set; }

        public bool IsMaxConditionValid(int value)
        {
            // A missing max defaults to value, so the strict test fails and the equality test
            // passes. With no max, the result follows MaxInclusive. With max 5: 4 passes, 6 fails,
            // and 5 passes unless MaxInclusive is false.
            bool isValid = AllowedVersionMax.GetValueOrDefault(value) > value;

            if (!isValid)
                isValid = MaxInclusive.GetValueOrDefault(true) && AllowedVersionMax.GetValueOrDefault(value) == value;

            return isValid;
        }

        public bool IsMinConditionValid(int value)
        {
            // This mirrors the max check. With min 3: 4 passes, 2 fails, and 3 passes unless
            // MinInclusive is false.
            bool isValid = AllowedVersionMin.GetValueOrDefault(value) < value;

            if (!isValid)
                isValid = MinInclusive.GetValueOrDefault(true) && AllowedVersionMin.GetValueOrDefault(value) == value;

            return isValid;
        }
        
        public bool IsAvailableForModel(string modelName)
        {
            bool result = true;

            // A null or empty list allows every model; otherwise names are compared ignoring case.
            if (AllowedModels != null && AllowedModels.Count > 0)
            {
                result = AllowedModels.Any(m => string.Equals(m.ModelName, modelName, System.StringComparison.InvariantCultureIgnoreCase));
            }

            return result;
        }
    }
}
