/*
 * Test setup and results for one product in the product specification. It holds the product's
 * identity, its conveyor settings, the number of passes, and up to seven test spheres: stainless
 * steel, glass and five named others, each with a size and a pass or fail result.
 */
using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.XrPv.XrPvEnums;

namespace PRIRONOR.Certificates.XrPv.XrPvModels.ProductSpecification
{
    [Serializable]
    public class Product
    {
        public string ProductName { get; set; }
        public string ProductNumber { get; set; }
        /// <summary>
        /// The speed is free text, and its unit is a separate nullable choice, so a speed can be
        /// entered with no unit set.
        /// </summary>
        public string ConveyorSpeed { get; set; }
        public ConveyorSpeedUomOptions? ConveyorSpeedUom { get; set; }
        public int? NumberOfPasses { get; set; }

        public NumberDisplay StainlessSteelSphereSize { get; set; }
        public NumberDisplay GlassSphereSize { get; set; }
        public NumberDisplay OtherSphereSize1 { get; set; }
        public NumberDisplay OtherSphereSize2 { get; set; }
        public NumberDisplay OtherSphereSize3 { get; set; }
        public NumberDisplay OtherSphereSize4 { get; set; }
        public NumberDisplay OtherSphereSize5 { get; set; }

        public PassFailOptions? StainlessSteelResult { get; set; }
        public PassFailOptions? GlassResult { get; set; }
        public PassFailOptions? OtherResult1 { get; set; }
        public PassFailOptions? OtherResult2 { get; set; }
        public PassFailOptions? OtherResult3 { get; set; }
        public PassFailOptions? OtherResult4 { get; set; }
        public PassFailOptions? OtherResult5 { get; set; }

        /// <summary>
        /// Names for the five other contaminants. Fields that share a suffix number form one row by
        /// name only; nothing in this class links them.
        /// </summary>
        public string OtherContaminantName1 { get; set; }
        public string OtherContaminantName2 { get; set; }
        public string OtherContaminantName3 { get; set; }
        public string OtherContaminantName4 { get; set; }
        public string OtherContaminantName5 { get; set; }
    }
}
