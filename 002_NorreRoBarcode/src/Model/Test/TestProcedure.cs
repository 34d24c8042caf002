/*
 * Defines the per-reader data behind the reading and merging tests. BarcodeReaderTestInfo stores
 * one reader's result at one test point as a combined PassAdjustedFailNaOption and splits it on
 * demand into separate reading and merging outcomes. BarcodeReading keeps a list of per-value
 * statuses and reports the largest as its overall status, with copying done through the abstract
 * BaseTestReading's Clone. ReadingMergingReaderInfo finds a reader by number in a device and
 * copies its position and display string, or marks it unavailable when no reader has that number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model.Test
{
    /// <summary>
    ///     Test result model object.
    /// </summary>
    public class BarcodeReaderTestInfo
    {
        /// <summary>
        /// Leaves every member at its default, including a null SelectedResult and null Position.
        /// </summary>
        public BarcodeReaderTestInfo()
        {
        }

        /// <summary>
        /// An unavailable reader always gets Na whatever selectedResult is, so only available
        /// readers carry a real result; for an available reader a null selectedResult stays null.
        /// </summary>
        public BarcodeReaderTestInfo(Guid readerId, int testPointOrder, bool available, Position position,
            int readerAsciiNumber, PassAdjustedFailNaOption? selectedResult)
        {
            ReaderId = readerId;
            Available = available;
            Position = GenericTranslatableItem<Position>.Create(position);
            TestPointOrder = testPointOrder;
            ReaderAsciiNumber = readerAsciiNumber;
            if (available)
            {
                SelectedResult = selectedResult;
            }
            else
            {
                SelectedResult = PassAdjustedFailNaOption.Na;
            }
        }

        public Guid ReaderId { get; set; }
        
        public int TestPointOrder { get; set; }

        public bool Available { get; set; }

        public GenericTranslatableItem<Position> Position { get; set; }

        public PassAdjustedFailNaOption? SelectedResult { get; set; }

        public PassAdjustedFailNaSingleOption ReadingSelectedResult
        {
            // The reading outcome is the first half of the combined name, so PassFailed gives Pass
            // here.
            get { return GetPassAdjustedFailNaSingleOption(SelectedResult, true); }
            // The empty setter drops writes; the value is always derived from SelectedResult.
            set { }
        }

        public PassAdjustedFailNaSingleOption MergingSelectedResult
        {
            // The merging outcome is the second half of the combined name, so PassFailed gives
            // Failed here.
            get { return GetPassAdjustedFailNaSingleOption(SelectedResult, false); }
            set { }
        }

        public int ReaderAsciiNumber { get; set; }

        /// <summary>
        /// Each combined value names the reading result and then the merging result, so
        /// AdjustedFailed maps to Adjusted for reading and Failed for merging. Doubled names such
        /// as PassPass give the same answer either way. Null, Na and any value not listed in the
        /// switch all fall through to Na.
        /// </summary>
        private PassAdjustedFailNaSingleOption GetPassAdjustedFailNaSingleOption(
            PassAdjustedFailNaOption? option, bool reading)
        {
            if (option != null)
            {
                switch (option)
                {
                    // Breaks out of the switch to reach the shared Na return below.
                    case PassAdjustedFailNaOption.Na:
                        break;
                    case PassAdjustedFailNaOption.PassPass:
                        return PassAdjustedFailNaSingleOption.Pass;
                    case PassAdjustedFailNaOption.PassAdjusted:
                        return reading ? PassAdjustedFailNaSingleOption.Pass : PassAdjustedFailNaSingleOption.Adjusted;
                    case PassAdjustedFailNaOption.PassFailed:
                        return reading ? PassAdjustedFailNaSingleOption.Pass : PassAdjustedFailNaSingleOption.Failed;
                    case PassAdjustedFailNaOption.AdjustedAdjusted:
                        return PassAdjustedFailNaSingleOption.Adjusted;
                    case PassAdjustedFailNaOption.AdjustedFailed:
                        return reading ? PassAdjustedFailNaSingleOption.Adjusted : PassAdjustedFailNaSingleOption.Failed;
                    case PassAdjustedFailNaOption.FailedFailed:
                        return PassAdjustedFailNaSingleOption.Failed;
                }
            }
            return PassAdjustedFailNaSingleOption.Na;
        }
    }

    /// <summary>
    ///     Base model object for a test reading and its status
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(BarcodeReading))]
    public abstract class BaseTestReading : ICloneable
    {
        /// <summary>
        /// Subclasses compute this from their stored readings; the XmlInclude on this class lets
        /// XmlSerializer write BarcodeReading where BaseTestReading is the declared type.
        /// </summary>
        public abstract PassAdjustedFailNaOption StatusOfCollectedReadings { get; set; }
        public abstract object Clone();
    }

    /// <summary>
    ///     Model object that holds number of reading values and it's status
    /// </summary>
    [Serializable]
    public class BarcodeReading : BaseTestReading
    {
        /// <summary>
        /// The given list is stored by reference, so later changes the caller makes to it show up
        /// in this reading.
        /// </summary>
        public static BarcodeReading InitializeReading(List<ReadingStatus> readerValueStatuses)
        {
            return new BarcodeReading(readerValueStatuses);
        }

        public static BarcodeReading InitializeReading(BarcodeReading other)
        {
            return new BarcodeReading(other);
        }

        private BarcodeReading(List<ReadingStatus> readerValueStatuses)
        {
            ReaderValueStatuses = readerValueStatuses;
        }
        /// <summary>
        /// Copy constructor used by both InitializeReading(other) and Clone; the status list goes
        /// through the Clone helper instead of being assigned directly.
        /// </summary>
        private BarcodeReading(BarcodeReading other)
        {
            ReaderValueStatuses = other.ReaderValueStatuses.Clone();
        }

        private BarcodeReading()
        {
        }

        [XmlArrayItem("ReadingStatus")]
        public List<ReadingStatus> ReaderValueStatuses { get; set; }

        /// <summary>
        /// Starts at Na and keeps whichever int is larger. An empty list gives Na; otherwise the
        /// result is the one of Na and the statuses with the largest int value. ReaderValueStatuses
        /// must not be null, which it is after the parameterless constructor.
        /// </summary>
        private PassAdjustedFailNaOption GetMaxStatus()
        {
            PassAdjustedFailNaOption status = PassAdjustedFailNaOption.Na;
            foreach (var readerValueStatus in ReaderValueStatuses)
            {
                status = (PassAdjustedFailNaOption)Math.Max((int)status, (int)readerValueStatus.Status);
            }

            return status;
        }

        public override PassAdjustedFailNaOption StatusOfCollectedReadings
        {
            get { return GetMaxStatus(); }
            // Writes are ignored; the status is always recomputed from ReaderValueStatuses.
            set { }
        }

        /// <summary>
        /// Returns a new BarcodeReading built by the copy constructor above.
        /// </summary>
        public override object Clone()
        {
            return new BarcodeReading(this);
        }
    }
    
    public class ReadingMergingReaderInfo
    {
        public bool ReaderAvailable { get; set; }
        public GenericTranslatableItem<Position> ReaderPosition { get; set; }
        public string StringNumber { get; set; }

        public ReadingMergingReaderInfo(BarcodeDevice device, int asciiNumber)
        {
            // When several readers share the number, the first one in Readers is taken.
            var deviceReader = device.Readers.FirstOrDefault(br => br.NumberAsciiValue == asciiNumber);
            // If no reader matches, ReaderPosition and StringNumber stay null.
            ReaderAvailable = deviceReader != null;
            if (deviceReader != null)
            {
                // Holds the same position wrapper instance as the device reader, not a new one.
                ReaderPosition = deviceReader.Position;
                StringNumber = deviceReader.StringNumber;
            }
        }

        private ReadingMergingReaderInfo() { }
    }
}
