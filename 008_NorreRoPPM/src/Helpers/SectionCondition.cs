/*
 * Matches a section name together with a list of part names; a list holding only "*" lets any part
 * of that section match.
 */
using System;
using System.Linq;

namespace NorreRo.PPM.Helpers
{
    class SectionCondition
    {
        public string SectionName { get; private set; }
        public string[] PartName { get; private set; }
        public bool AnyPart { get; private set; }

        public SectionCondition(string sectionName, params string[] partName)
        {
            SectionName = sectionName;
            // Null or empty part names are rejected up front.
            if (partName.Any(string.IsNullOrEmpty))
                throw new ArgumentException("Part name cannot be null or empty");

            PartName = partName;
            AnyPart = partName.Length == 1 && partName[0] == "*";
        }

        public bool IsConditionMet(string sectionName, string partName)
        {
            // Comparison is ordinal and case-sensitive: built with ("Cal", "A", "B"), it matches
            // ("Cal", "B") but not ("Cal", "C") or ("cal", "A").
            return SectionName == sectionName && (AnyPart || PartName.Contains(partName));
        }
    }
}
