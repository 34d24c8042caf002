/*
 * Gathers a device's reading/merging test procedures together with per-reader info for readers
 * lettered A to M. The five Available flags are computed from the test points in
 * ReadingMergingTests, so they follow whatever procedures are added. Their empty setters make them
 * public read/write properties, so XmlSerializer includes them in its output while any value read
 * back is dropped. The device constructor builds all thirteen reader entries but leaves the
 * procedure list empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace NorreRo.Barcode.Model.Test
{
    public class ReadingMergingTestsInfo
    {

        /// <summary>
        /// Each procedure is written as a ReadingMergingTest element inside the list element.
        /// </summary>
        [XmlArrayItem("ReadingMergingTest")]
        public List<TestProcedure<BarcodePosition>> ReadingMergingTests { get; set; }

        public bool BarcodePositionTopAvailable
        {
            get => IsPositionAvailable(BarcodePosition.Top);
            set { }
        }
        public bool BarcodePositionFrontAvailable
        {
            get => IsPositionAvailable(BarcodePosition.Front);
            set { }
        }
        public bool BarcodePositionLeftAvailable
        {
            get => IsPositionAvailable(BarcodePosition.Left);
            set { }
        }
        public bool BarcodePositionRightAvailable
        {
            get => IsPositionAvailable(BarcodePosition.Right);
            set { }
        }
        public bool BarcodePositionRearAvailable
        {
            get => IsPositionAvailable(BarcodePosition.Rear);
            set { }
        }
        
        /// <summary>
        /// One slot per reader letter; all thirteen are created for every device, whatever its
        /// reader count.
        /// </summary>
        public ReadingMergingReaderInfo ReaderAInfo { get; set; }
        public ReadingMergingReaderInfo ReaderBInfo { get; set; }
        public ReadingMergingReaderInfo ReaderCInfo { get; set; }
        public ReadingMergingReaderInfo ReaderDInfo { get; set; }
        public ReadingMergingReaderInfo ReaderEInfo { get; set; }
        public ReadingMergingReaderInfo ReaderFInfo { get; set; }
        public ReadingMergingReaderInfo ReaderGInfo { get; set; }
        public ReadingMergingReaderInfo ReaderHInfo { get; set; }
        public ReadingMergingReaderInfo ReaderIInfo { get; set; }
        public ReadingMergingReaderInfo ReaderJInfo { get; set; }
        public ReadingMergingReaderInfo ReaderKInfo { get; set; }
        public ReadingMergingReaderInfo ReaderLInfo { get; set; }
        public ReadingMergingReaderInfo ReaderMInfo { get; set; }

        /// <summary>
        /// True when any test point in any procedure is named for the position; for example, with
        /// points only for Top and Left, Top and Left report true while Front, Right and Rear
        /// report false. Throws if ReadingMergingTests has been set to null.
        /// </summary>
        private bool IsPositionAvailable(BarcodePosition position)
        {
            return ReadingMergingTests.Any(tp => tp.TestPoints.Any(p => p.TestPointName.Value == position));
        }

        /// <summary>
        /// Starts with an empty procedure list so the Available flags work before any procedure is
        /// added.
        /// </summary>
        public ReadingMergingTestsInfo()
        {
            ReadingMergingTests = new List<TestProcedure<BarcodePosition>>();
        }
        public ReadingMergingTestsInfo(BarcodeDevice device)
            : this()
        {
            ReaderAInfo = new ReadingMergingReaderInfo(device, 'A');
            ReaderBInfo = new ReadingMergingReaderInfo(device, 'B');
            ReaderCInfo = new ReadingMergingReaderInfo(device, 'C');
            ReaderDInfo = new ReadingMergingReaderInfo(device, 'D');
            ReaderEInfo = new ReadingMergingReaderInfo(device, 'E');
            ReaderFInfo = new ReadingMergingReaderInfo(device, 'F');
            ReaderGInfo = new ReadingMergingReaderInfo(device, 'G');
            ReaderHInfo = new ReadingMergingReaderInfo(device, 'H');
            ReaderIInfo = new ReadingMergingReaderInfo(device, 'I');
            ReaderJInfo = new ReadingMergingReaderInfo(device, 'J');
            ReaderKInfo = new ReadingMergingReaderInfo(device, 'K');
            ReaderLInfo = new ReadingMergingReaderInfo(device, 'L');
            ReaderMInfo = new ReadingMergingReaderInfo(device, 'M');
        }
    }
}
