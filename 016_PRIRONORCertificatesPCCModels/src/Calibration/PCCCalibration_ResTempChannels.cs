/*
 * Holds a calibration of resistance and temperature channels for a certificate. Each channel, A
 * and B, is a list of entries. Each entry names the calibrator and carries one resistance reading
 * and one temperature reading. Each reading has its value, its error, its limit and its own
 * pass/fail result, so one entry can pass on resistance and fail on temperature.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    /// <summary>
    /// The calibration record for the two channels, one of the subtypes listed on PCCCalibration.
    /// </summary>
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PCCCalibration_ResTempChannels : PCCCalibration
    {
        public PCCCalibration_ResTempChannels()
        {
        }
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// XmlArray renames each wrapper to ResTempChannelA or ResTempChannelB, while the items in
        /// both are written as ResTempChannel. Changing these names breaks reading documents
        /// written with the current ones.
        /// </summary>
        [XmlArray("ResTempChannelA")]
        [XmlArrayItem("ResTempChannel")]
        public PCCResTempChannelEntry[] ChannelA { get; set; }

        [XmlArray("ResTempChannelB")]
        [XmlArrayItem("ResTempChannel")]
        public PCCResTempChannelEntry[] ChannelB { get; set; }

    }

    /// <summary>
    /// One calibrator's results for a channel. Either reading stays null until it is assigned.
    /// </summary>
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PCCResTempChannelEntry
    {
        public PCCResTempChannelEntry()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
        public string CalibratorName { get; set; }

        public PCCResReading ResReading { get; set; }

        public PCCTempReading TempReading { get; set; }

    }

    /// <summary>
    /// A resistance reading with its error and limit. Unlike the temperature reading, it carries
    /// its unit as free text.
    /// </summary>
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PCCResReading
    {
        public PCCResReading()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
        public DecimalNumberDisplay ResReadingValue { get; set; }

        public DecimalNumberDisplay ResErrorValue { get; set; }

        public DecimalNumberDisplay ResLimitValue { get; set; }

        public IndicationResult PassFail { get; set; }

        /// <summary>
        /// The unit is a string that is not checked, so nothing here keeps ResReadingValue,
        /// ResErrorValue and ResLimitValue in that unit.
        /// </summary>
        public string ResReadingUnit { get; set; }
    }

    /// <summary>
    /// A temperature reading with its error, limit and result. It has no unit field.
    /// </summary>
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PCCTempReading
    {
        public PCCTempReading() { }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public DecimalNumberDisplay TempReadingValue { get; set; }

        public DecimalNumberDisplay TempErrorValue { get; set; }

        public DecimalNumberDisplay TempLimitValue { get; set; }

        public IndicationResult PassFail { get; set; }
    }
}
