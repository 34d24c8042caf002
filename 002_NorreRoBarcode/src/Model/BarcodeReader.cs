/*
 * Holds the descriptive data for one barcode reader: an id, a number kept both as an int code and
 * as the one-character string made from it, maker, model, serial, barcode type, mounting position
 * and the positions it covers. Instances come from the static factories or the protected
 * constructors, and ApplySpecification overwrites every field from a
 * BarcodeReaderSpecificationData. Enum inputs are wrapped in GenericTranslatableItem on the way
 * in, so callers pass raw enums and read wrapped ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Barcode.Model.Specification;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models.Reporting;
using CollectDataAttribute = NorreRo.Core.Reporting.CollectDataAttribute;

namespace NorreRo.Barcode.Model
{
    public class BarcodeReader
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Backing field for NumberAsciiValue; it is read back through the property when
        /// StringNumber is rebuilt.
        /// </summary>
        private int numberAsciiValue;

        public int NumberAsciiValue
        {
            get
            {
                return numberAsciiValue;
            }
            set
            {
                // The field is stored first because the next line reads it back through the getter
                // to build the string.
                numberAsciiValue = value;
                // Setting the number rewrites StringNumber with the character for that code, so 65
                // gives "A" and 49 gives "1".
                StringNumber = ((char) NumberAsciiValue).ToString();
            }
        }
        /// <summary>
        /// Has its own public setter, so writing it directly leaves NumberAsciiValue unchanged and
        /// the two can disagree.
        /// </summary>
        public string StringNumber { get; set; }

        #region Descriptors

        public string ReaderManufacturer { get; set; }

        public string ReaderModel { get; set; }

        public string SerialNumber { get; set; }
        
        public string CustomBarcodeType { get; set; }
        
        /// <summary>
        /// Null when no barcode type is given, since both the constructor and ApplySpecification
        /// map a null BarcodeType? to null instead of wrapping it.
        /// </summary>
        public GenericTranslatableItem<BarcodeType> BarcodeType { get; set; }

        public GenericTranslatableItem<Position> Position { get; set; }

        /// <summary>
        /// In XML output each list element is written under the name BarcodePosition.
        /// </summary>
        [XmlArrayItem("BarcodePosition")]
        public List<GenericTranslatableItem<BarcodePosition>> BarcodePositions { get; set; }

        public bool FromDevice { get; set; } 

        #endregion

        #region Factory

        /// <summary>
        /// All fields stay at defaults: Guid.Empty id, NumberAsciiValue 0, and StringNumber null
        /// because the property setter never runs.
        /// </summary>
        public static BarcodeReader CreateEmptyBarcodeReader()
        {
            return new BarcodeReader();
        }

        /// <summary>
        /// Forwards every argument to the protected constructor; barcodePositions must not be null
        /// because the constructor calls Select on it.
        /// </summary>
        public static BarcodeReader CreateBarcodeReader(
            Guid id,
            int numberAsciiValue,
            string manufacturer,
            string model,
            string serialNumber,
            string customBarcodeType,
            BarcodeType? barcodeType,
            Position position,
            List<BarcodePosition> barcodePositions, 
            bool fromDevice)
        {
            return new BarcodeReader(id,numberAsciiValue,manufacturer, model, serialNumber, customBarcodeType, barcodeType, position, barcodePositions, fromDevice);
        }

        protected BarcodeReader()
        {
        }

        protected BarcodeReader(Guid id, int numberAsciiValue, string manufacturer, string model, string serialNumber, string customBarcodeType, BarcodeType? barcodeType, Position position, List<BarcodePosition> barcodePositions, bool fromDevice)
        {
            Id = id;
            // Assigned through the property, not the field, so StringNumber is filled in as well.
            NumberAsciiValue = numberAsciiValue;
            ReaderManufacturer = manufacturer;
            ReaderModel = model;
            SerialNumber = serialNumber;
            CustomBarcodeType = customBarcodeType;
            BarcodeType = barcodeType == null ? null : GenericTranslatableItem<BarcodeType>.Create(barcodeType.Value);
            Position = GenericTranslatableItem<Position>.Create(position);
            // An empty list gives an empty wrapped list; a null list makes Select throw
            // ArgumentNullException.
            BarcodePositions = barcodePositions.Select(x => GenericTranslatableItem<BarcodePosition>.Create(x)).ToList();
            FromDevice = fromDevice;
        } 

        #endregion
        
        /// <summary>
        /// Replaces every descriptor including Id, so the reader takes on the specification's
        /// identity; specificationData and its BarcodePositions must not be null.
        /// </summary>
        public void ApplySpecification(BarcodeReaderSpecificationData specificationData)
        {
            Id = specificationData.Id;
            // Going through the property keeps StringNumber in step with the new number.
            NumberAsciiValue = specificationData.NumberAsciiValue;
            ReaderManufacturer = specificationData.ReaderManufacturer;
            ReaderModel = specificationData.ReaderModel;
            SerialNumber = specificationData.SerialNumber;
            CustomBarcodeType = specificationData.CustomBarcodeType;
            BarcodeType = specificationData.BarcodeType == null
                ? null
                : GenericTranslatableItem<BarcodeType>.Create(specificationData.BarcodeType.Value);
            Position = GenericTranslatableItem<Position>.Create(specificationData.Position);
            BarcodePositions = specificationData.BarcodePositions.Select(x => GenericTranslatableItem<BarcodePosition>.Create(x)).ToList();
            FromDevice = specificationData.FromDevice;
        }
    }
}
