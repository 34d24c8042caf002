/*
 * Holds ALROLIA device data: the common weighing-device fields from the base class, plus load
 * cell, indicator, peripheral, platform and site-condition details. The service-device constructor
 * lets the base class build from a service device and then copies that device's Location.
 * ReadabilitiesFormatted and CapacityFormatted read the base class's Ranges, NumberOfRanges and
 * UnitOfMeasure to build slash-separated text for up to four ranges. Their empty setters keep both
 * properties read/write for XML serialization while discarding any value assigned.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    ///     alrolia device data
    /// </summary>
    [Serializable]
    public class AlroLiaDevice : CertificateWeighingDevice
    {
        #region Constructors

        /// <summary>
        ///     Default constructor for the ALROLIA device model.
        /// </summary>
        public AlroLiaDevice()
        {
        }

        /// <summary>
        /// Builds the device from a service-layer device through the base constructor, then adds
        /// the one field set in this class.
        /// </summary>
        public AlroLiaDevice(PRIRONOR.Certificates.Common.ArmService.Device device)
            : base(device)
        {
            // Location is assigned here from the service device once the base constructor has run.
            Location = device.Location;
        }

        #endregion

        #region ALROLIA

        /// <summary>
        /// Fields from here on duplicate AlroLiaSpecificationData so that specification values can be
        /// carried onto the device.
        /// </summary>
        public string PlatformApprovalNumber { get; set; }

        public string MPEChangePointsJoined { get; set; }

        #region Load Cell

        public LoadCellTypes? LoadCellType { get; set; }

        public string CustomLoadCellType { get; set; }

        public string LoadCellManufacturer { get; set; }

        public string LoadCellModel { get; set; }

        public string LoadCellApprovalNumber { get; set; }

        public string LoadCellCapacity { get; set; }

        #endregion

        #region Indicator

        public string IndicatorSerialNumber { get; set; }

        public string IndicatorManufacturer { get; set; }

        public string IndicatorModel { get; set; }

        public string IndicatorApprovalNumber { get; set; }

        public string IndicatorCapacity { get; set; }

        #endregion

        #region Peripheral 1

        public string Peripheral1SerialNumber { get; set; }

        public PeripheralTypes? Peripheral1Type { get; set; }

        public string CustomPeripheral1Type { get; set; }

        public string Peripheral1Manufacturer { get; set; }

        public string Peripheral1Model { get; set; }

        #endregion

        #region Peripheral 2

        public string Peripheral2SerialNumber { get; set; }

        public PeripheralTypes? Peripheral2Type { get; set; }

        public string CustomPeripheral2Type { get; set; }

        public string Peripheral2Manufacturer { get; set; }

        public string Peripheral2Model { get; set; }

        #endregion

        #region Platform

        public string PlatformSize { get; set; }

        public PlatformUnitOfMeasures? PlatformUnitOfMeasure { get; set; }

        public DeckMaterials? DeckMaterial { get; set; }

        public string CustomDeckMaterial { get; set; }

        public ApproachMaterials? ApproachMaterial { get; set; }

        public string CustomApproachMaterial { get; set; }

        public FoundationTypes? FoundationType { get; set; }

        #endregion

        /// <summary>
        /// Location, MPEChangePointsJoined, SealedOnDeparture, EnvironmentalConditions, the six
        /// weather flags, ApproximateTemperature and MinimumWeightOIML have no same-named
        /// counterpart in AlroLiaSpecificationData.
        /// </summary>
        public string Location { get; set; }

        public string ScaleBlanksAt { get; set; }

        public string MinimumWeight { get; set; }

        public YesNoOptions? SealedOnArrival { get; set; }

        public YesNoOptions? SealedOnDeparture { get; set; }

        public TrucksPerDayOptions? TrucksPerDay { get; set; }

        public YesNoOptions? RfiEmiTests { get; set; }

        public string EnvironmentalConditions { get; set; }

        /// <summary>
        /// Each weather condition is a separate bool, so several can be true at once, for example
        /// both Wind and Rain.
        /// </summary>
        public bool Calm { get; set; }

        public bool Wind { get; set; }

        public bool Rain { get; set; }

        public bool Snow { get; set; }

        public bool Ice { get; set; }

        public bool Sunny { get; set; }

        /// <summary>
        /// A nullable whole number, so it can stay unset; its unit is held separately in
        /// ApproximateTemperatureUnitOfMeasure.
        /// </summary>
        public int? ApproximateTemperature { get; set; }

        public TemperatureUnitOfMeasures? ApproximateTemperatureUnitOfMeasure { get; set; }

        public AgeOfScaleOptions? AgeOfScale { get; set; }

        public string No6B0 { get; set; }

        public string AvailableStandardMasses { get; set; }

        /// <summary>
        /// A nullable double, unlike MinimumWeight, which is free text.
        /// </summary>
        public double? MinimumWeightOIML { get; set; }

        #endregion

        #region Header

        /// <summary>
        /// Starts with the first range's readability, then appends " /" plus each further range's
        /// readability, each followed by UnitOfMeasure. For example, NumberOfRanges 3 with
        /// readabilities 1, 2 and 5 and unit kg gives "1 kg /2 kg /5 kg". Ranges[0] is read
        /// unconditionally, so at least one range must exist, and ranges past the fourth are never
        /// shown.
        /// </summary>
        public string ReadabilitiesFormatted
        {
            get
            {
                var returnValue = Ranges[0].Readability.ActualValue.ToString() + " " + UnitOfMeasure;

                var numRanges = NumberOfRanges;
                var thirdRange = numRanges > 2 ? Ranges[2] : null;
                var fourthRange = numRanges > 3 ? Ranges[3] : null;

                // A range is included only when NumberOfRanges exceeds its index, so Ranges must
                // hold at least that many entries, up to four. The third and fourth ranges are
                // fetched first, but the text is still appended in range order.
                var secondRange = numRanges > 1 ? Ranges[1] : null;
                if (secondRange != null)
                {
                    returnValue += " /" + secondRange.Readability.ActualValue.ToString() + " " + UnitOfMeasure;
                }

                if (thirdRange != null)
                {
                    returnValue += " /" + thirdRange.Readability.ActualValue.ToString() + " " + UnitOfMeasure;
                }

                if (fourthRange != null)
                {
                    returnValue += " /" + fourthRange.Readability.ActualValue.ToString() + " " + UnitOfMeasure;
                }


                return returnValue;
            }

            // The empty setter makes the property read/write, which XmlSerializer needs before it
            // will write it. Any value read back is dropped, and the getter recomputes the text.
            set { }
        }

        /// <summary>
        /// Uses the same pattern as ReadabilitiesFormatted but with each range's MaxCapacity. For
        /// example, two ranges of 30000 and 60000 with unit kg give "30000 kg /60000 kg".
        /// </summary>
        public string CapacityFormatted
        {
            get
            {
                // Only display one capacity if there is only one range
                var returnValue = Ranges[0].MaxCapacity.ActualValue.ToString() + " " + UnitOfMeasure;

                var numRanges = NumberOfRanges;
                var thirdRange = numRanges > 2 ? Ranges[2] : null;
                var fourthRange = numRanges > 3 ? Ranges[3] : null;

                var secondRange = numRanges > 1 ? Ranges[1] : null;
                if (secondRange != null)
                {
                    returnValue += " /" + secondRange.MaxCapacity.ActualValue.ToString() + " " + UnitOfMeasure;
                }

                if (thirdRange != null)
                {
                    returnValue += " /" + thirdRange.MaxCapacity.ActualValue.ToString() + " " + UnitOfMeasure;
                }

                if (fourthRange != null)
                {
                    returnValue += " /" + fourthRange.MaxCapacity.ActualValue.ToString() + " " + UnitOfMeasure;
                }

                return returnValue;
            }

            // Discards assigned values; the text is always recomputed from Ranges.
            set { }
        }

        #endregion
    }
}
