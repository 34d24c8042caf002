namespace PRIRONOR.Certificates.XrSc.Models
{
    using System;

    using Castle.Core;

    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.XrSc.Models.Specification;

    /// <summary>
    /// The main certificate contract for X-ray inspection.
    /// </summary>
    public interface IXrScCertificate : Common.Models.ICertificate<XrScCustomer, XrScDevice, XrScSpecificationData>
    {
        /// <summary>
        /// Gets or sets a value indicating whether to show state province.
        /// </summary>
        /// <value>
        /// A value indicating whether to show state province.
        /// </value>
        bool ShowStateProvince { get; set; }

        /// <summary>
        /// Gets or sets the work instruction number.
        /// </summary>
        /// <value>
        /// The work instruction number.
        /// </value>
        string WorkInstructionNumber { get; set; }

        /// <summary>
        /// Gets or sets the form number.
        /// </summary>
        /// <value>
        /// The form number.
        /// </value>
        string FormNumber { get; set; }

        /// <summary>
        /// Gets or sets the date of calibration.
        /// </summary>
        /// <value>
        /// The date of calibration.
        /// </value>
        DateTime? CalibrationDate { get; set; }

        /// <summary>
        /// Gets or sets the remarks.
        /// </summary>
        /// <value>
        /// The remarks.
        /// </value>
        string Remarks { get; set; }

        /// <summary>
        /// Gets or sets the initial tests.
        /// </summary>
        /// <value>
        /// The initial tests.
        /// </value>
        [DoNotWire]
        InitialTests InitialTests { get; set; }

        /// <summary>
        /// Gets or sets the general procedures testing.
        /// </summary>
        /// <value>
        /// The general procedures testing.
        /// </value>
        [DoNotWire]
        GeneralTestingProcedures GeneralTestingProcedures { get; set; }

        /// <summary>
        /// Gets or sets the specific procedures testing.
        /// </summary>
        /// <value>
        /// The specific procedures testing.
        /// </value>
        [DoNotWire]
        SpecificTestingProcedures SpecificTestingProcedures { get; set; }

        /// <summary>
        /// Gets or sets the radiation measurements.
        /// </summary>
        /// <value>
        /// The radiation measurements.
        /// </value>
        [DoNotWire]
        RadiationMeasurements.RadiationMeasurements RadiationMeasurements { get; set; }

        /// <summary>
        /// Gets or sets the local regulation.
        /// </summary>
        /// <value>
        /// The local regulation.
        /// </value>
        string LocalRegulation { get; set; }
    }
}
