namespace PRIRONOR.Certificates.XrSc.Models
{
    using System;

    /// <summary>
    /// The general testing information
    /// </summary>
    [Serializable]
    public class GeneralTestingProcedures
    {
        /// <summary>
        /// Gets or sets a value indicating whether there is a warning label for the controls.
        /// </summary>
        /// <value>
        /// A value indicating whether there is a warning label for the controls.
        /// </value>
        public YesNoOptions? WarningLabelAtControls { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there is a warning label for the ports.
        /// </summary>
        /// <value>
        /// A value indicating whether there is a warning label for the ports.
        /// </value>
        public YesNoOptions? WarningLabelAtPorts { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether X-Ray is on display at the indicators.
        /// </summary>
        /// <value>
        /// A value indicating whether X-Ray is on display at the indicators.
        /// </value>
        public YesNoOptions? XRayOnIndicators { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there is a key actuated control.
        /// </summary>
        /// <value>
        /// A value indicating whether there is a key actuated control.
        /// </value>
        public YesNoOptions? KeyActuatedControl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the doors and access panels are properly working.
        /// </summary>
        /// <value>
        /// A value indicating whether the doors and access panels are properly working.
        /// </value>
        public YesNoOptions? DoorsAndAccessPanels { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there is on-control access to the radiation level.
        /// </summary>
        /// <value>
        /// A value indicating whether there is on-control access to the radiation level.
        /// </value>
        public YesNoOptions? OnControl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there are ports and apertures.
        /// </summary>
        /// <value>
        /// A value indicating whether there are ports and apertures.
        /// </value>
        public YesNoOptions? PortsAndAperturesCheck { get; set; }
    }
}
