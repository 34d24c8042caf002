/*
 * Holds the product-handling section of the maintenance checklist, with one nullable string for
 * each conveyor part inspected, from belts and motor to the guide rails and encoder.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance
{
    [Serializable]
    public class ProductHandlingDataModel
    {
        public string? ToothBelt { get; set; }

        public string? Motor { get; set; }

        public string? InfeedTransition { get; set; }

        public string? OutfeedTransition { get; set; }

        public string? Sprockets { get; set; }

        public string? Bearings { get; set; }

        public string? Rollers { get; set; }

        public string? ConveyorBelts { get; set; }

        public string? GlidingPlate { get; set; }

        public string? TransferPlates { get; set; }

        public string? GuideRails { get; set; }

        public string? Encoder { get; set; }

        /// <summary>
        /// Section-wide free text, separate from the item values above.
        /// </summary>
        public string? Comments { get; set; }
    }
}
