namespace PRIRONOR.Certificates.XrSc.Models.RadiationMeasurements
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A single radiation reading at a diagram position
    /// </summary>
    [Serializable]
    public class RadiationMeasurement
    {
        /// <summary>
        /// Gets or sets the diagram position.
        /// </summary>
        /// <value>
        /// The diagram position.
        /// </value>
        public string Position { get; set; }

        /// <summary>
        /// Gets or sets the reading.
        /// </summary>
        /// <value>
        /// The reading.
        /// </value>
        public double? Reading { get; set; }
    }

    /// <summary>
    /// A container for the list of measurements and the diagram key
    /// </summary>
    [Serializable]
    public class RadiationMeasurements
    {
        /// <summary>
        /// Gets or sets the selected diagram.
        /// </summary>
        /// <value>
        /// The selected diagram.
        /// </value>
        public string SelectedDiagram { get; set; }

        /// <summary>
        /// Gets or sets the radiation measurements.
        /// </summary>
        /// <value>
        /// The radiation measurements.
        /// </value>
        public List<RadiationMeasurement> Measurements { get; set; }
    }
}
