/*
 * Flat, serializable snapshot of one barcode reader, built from a BarcodeReader by copying its
 * plain fields and unwrapping its wrapped values.
 * SystemSpecificationData.CreateSystemSpecificationData calls the factory once per reader of a
 * device.
 */
using System;
using System.Linq;

namespace NorreRo.Barcode.Model.Specification
{
    [Serializable]
    public class BarcodeReaderSpecificationData
    {
        /// <summary>
        /// Reads .Value from Position and from each BarcodePositions entry, so the reader, Position
        /// and every list item must be non-null; BarcodeType may be null and then yields a null
        /// enum.
        /// </summary>
        public static BarcodeReaderSpecificationData CreateBarcodeReaderSpecificationData(BarcodeReader reader)
        {
            return new BarcodeReaderSpecificationData(
                reader.Id,
                reader.NumberAsciiValue,
                reader.ReaderManufacturer,
                reader.ReaderModel,
                reader.SerialNumber,
                reader.CustomBarcodeType,
                reader.BarcodeType?.Value,
                reader.Position.Value,
                reader.BarcodePositions.Select(x => x.Value).ToList(),
                reader.FromDevice);
        }

        /// <summary>
        /// Parameterless constructor that starts BarcodePositions as an empty list, so the property
        /// is not null before data is loaded into it.
        /// </summary>
        private BarcodeReaderSpecificationData()
        {
            BarcodePositions = new System.Collections.Generic.List<BarcodePosition>();
        }


        /// <summary>
        /// Stores the given list reference itself, not a copy, so later changes to that list show
        /// up here.
        /// </summary>
        public BarcodeReaderSpecificationData(Guid id, int numberAsciiValue, string manufacturer, string model, string serialNumber, string customBarcodeType, BarcodeType? barcodeType, Position position, System.Collections.Generic.List<BarcodePosition> barcodePositions, bool fromDevice)
        {
            Id = id;
            NumberAsciiValue = numberAsciiValue;
            ReaderManufacturer = manufacturer;
            ReaderModel = model;
            SerialNumber = serialNumber;
            CustomBarcodeType = customBarcodeType;
            BarcodeType = barcodeType;
            Position = position;
            BarcodePositions = barcodePositions;
            FromDevice = fromDevice;
        }

        #region Properties
        public Guid Id { get; set; }
        public int NumberAsciiValue { get; set; }
        public string ReaderManufacturer { get; set; }
        public string ReaderModel { get; set; }
        public string SerialNumber { get; set; }
        public string CustomBarcodeType { get; set; }
        public BarcodeType? BarcodeType { get; set; }
        public Position Position { get; set; }
        public System.Collections.Generic.List<BarcodePosition> BarcodePositions { get; set; }
        public bool FromDevice { get; set; }
        #endregion
    }
}
