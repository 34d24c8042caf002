namespace PRIRONOR.Certificates.XrSc.Models
{
    using System;

    /// <summary>
    /// The tests done before the calibration.
    /// </summary>
    [Serializable]
    public class InitialTests
    {
        /// <summary>
        /// Gets or sets the documentation initial condition.
        /// </summary>
        /// <value>
        /// The documentation initial condition.
        /// </value>
        public PassFailOptions? DocumentationInitialCondition { get; set; }

        /// <summary>
        /// Gets or sets the cabinet initial condition.
        /// </summary>
        /// <value>
        /// The cabinet initial condition.
        /// </value>
        public PassFailOptions? CabinetInitialCondition { get; set; }

        /// <summary>
        /// Gets or sets the background radiation reading initial condition.
        /// </summary>
        /// <value>
        /// The background radiation reading initial condition.
        /// </value>
        public PassFailOptions? BackgroundRadiationReadingInitialCondition { get; set; }

        /// <summary>
        /// Gets or sets the documentation as left condition.
        /// </summary>
        /// <value>
        /// The documentation as left condition.
        /// </value>
        public PassFailOptions? DocumentationAsLeftCondition { get; set; }

        /// <summary>
        /// Gets or sets the cabinet as left condition.
        /// </summary>
        /// <value>
        /// The cabinet as left condition.
        /// </value>
        public PassFailOptions? CabinetAsLeftCondition { get; set; }

        /// <summary>
        /// Gets or sets the background radiation reading as left condition.
        /// </summary>
        /// <value>
        /// The background radiation reading as left condition.
        /// </value>
        public PassFailOptions? BackgroundRadiationReadingAsLeftCondition { get; set; }

        /// <summary>
        /// Gets or sets the documentation comments.
        /// </summary>
        /// <value>
        /// The documentation comments.
        /// </value>
        public string DocumentationComments { get; set; }

        /// <summary>
        /// Gets or sets the cabinet comments.
        /// </summary>
        /// <value>
        /// The cabinet comments.
        /// </value>
        public string CabinetComments { get; set; }

        /// <summary>
        /// Gets or sets the background radiation reading comments.
        /// </summary>
        /// <value>
        /// The background radiation reading comments.
        /// </value>
        public string BackgroundRadiationReadingComments { get; set; }

        /// <summary>
        /// Gets or sets the safety interlock as found condition.
        /// </summary>
        /// <value>
        /// The safety interlock as found condition.
        /// </value>
        public PassFailOptions? SafetyInterlockInitialCondition { get; set; }

        /// <summary>
        /// Gets or sets the alarm beacon operation as found condition.
        /// </summary>
        /// <value>
        /// The alarm beacon operation as found condition.
        /// </value>
        public PassFailOptions? AlarmAndBeaconOperationInitialCondition { get; set; }

        /// <summary>
        /// Gets or sets the cabinet radiation levels as found condition.
        /// </summary>
        /// <value>
        /// The cabinet radiation levels as found condition.
        /// </value>
        public PassFailOptions? RadiationLevelsInitialCondition { get; set; }

        /// <summary>
        /// Gets or sets the running status as found condition.
        /// </summary>
        /// <value>
        /// The running status as found condition.
        /// </value>
        public PassFailOptions? RunningStatusInitialCondition { get; set; }

        /// <summary>
        /// Gets or sets the safety interlock as left condition.
        /// </summary>
        /// <value>
        /// The safety interlock as left condition.
        /// </value>
        public PassFailOptions? SafetyInterlockAsLeftCondition { get; set; }

        /// <summary>
        /// Gets or sets the alarm beacon operation as left condition.
        /// </summary>
        /// <value>
        /// The alarm beacon operation as left condition.
        /// </value>
        public PassFailOptions? AlarmAndBeaconOperationAsLeftCondition { get; set; }

        /// <summary>
        /// Gets or sets the cabinet radiation levels as left condition.
        /// </summary>
        /// <value>
        /// The cabinet radiation levels as left condition.
        /// </value>
        public PassFailOptions? RadiationLevelsAsLeftCondition { get; set; }

        /// <summary>
        /// Gets or sets the running status as left condition.
        /// </summary>
        /// <value>
        /// The running status as left condition.
        /// </value>
        public PassFailOptions? RunningStatusAsLeftCondition { get; set; }

        /// <summary>
        /// Gets or sets the safety interlock comments.
        /// </summary>
        /// <value>
        /// The safety interlock comments.
        /// </value>
        public string SafetyInterlockComments { get; set; }

        /// <summary>
        /// Gets or sets the alarm beacon operation comments.
        /// </summary>
        /// <value>
        /// The alarm beacon operation comments.
        /// </value>
        public string AlarmAndBeaconOperationComments { get; set; }

        /// <summary>
        /// Gets or sets the cabinet radiation levels comments.
        /// </summary>
        /// <value>
        /// The cabinet radiation levels comments.
        /// </value>
        public string RadiationLevelsComments { get; set; }

        /// <summary>
        /// Gets or sets the running status comments.
        /// </summary>
        /// <value>
        /// The running status comments.
        /// </value>
        public string RunningStatusComments { get; set; }
    }
}
