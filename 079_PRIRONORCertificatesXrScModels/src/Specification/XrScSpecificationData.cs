namespace PRIRONOR.Certificates.XrSc.Models.Specification
{
    using System;
    using System.ComponentModel;
    using System.Linq;

    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.XrSc.Models.Contracts;

    /// <summary>
    /// X-ray specification selected from the UI
    /// </summary>
    [Serializable]
    public class XrScSpecificationData : SpecificationData, IXrScCustomer
    {
        /// <summary>
        /// Gets the version.
        /// </summary>
        public override string Version
        {
            get
            {
                // A fixed version string for this specification format.
                return "1.0.0.0";
            }
        }

        /// <summary>
        /// Gets or sets the date of manufacture
        /// </summary>
        public DateTime DateOfManufacture { get; set; }

        /// <summary>
        /// Gets or sets the name of the facility.
        /// </summary>
        /// <value>
        /// The name of the facility.
        /// </value>
        public string NameOfFacility { get; set; }

        /// <summary>
        /// Gets or sets the contact person.
        /// </summary>
        /// <value>
        /// The contact person.
        /// </value>
        public string ContactPerson { get; set; }

        /// <summary>
        /// Gets or sets the fax number.
        /// </summary>
        /// <value>
        /// The fax number.
        /// </value>
        public string FaxNumber { get; set; }

        /// <summary>
        /// Gets or sets the phone number.
        /// </summary>
        /// <value>
        /// The phone number.
        /// </value>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer.
        /// </summary>
        /// <value>
        /// The manufacturer.
        /// </value>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the calibration due date.
        /// </summary>
        /// <value>
        /// The calibration due date.
        /// </value>
        public DateTime? CalibrationDueDate { get; set; }

        /// <summary>
        /// Gets or sets the exposure rate.
        /// </summary>
        /// <value>
        /// The exposure rate.
        /// </value>
        public double ExposureRate { get; set; }

        /// <summary>
        /// Gets or sets the selected diagram.
        /// </summary>
        /// <value>
        /// The selected diagram.
        /// </value>
        public string SelectedDiagram { get; set; }

        /// <summary>
        /// Gets or sets the local regulation.
        /// </summary>
        /// <value>
        /// The local regulation.
        /// </value>
        public string LocalRegulation { get; set; }

        /// <summary>
        /// Verifies the changes.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
        }
    }
}
