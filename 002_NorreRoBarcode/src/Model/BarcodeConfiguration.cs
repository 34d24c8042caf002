/*
 * Holds the reader type from a device's barcode configuration and whether the object is an empty
 * placeholder. The first factory copies BarcodeInstrumentType with IsEmpty false. The other uses
 * an empty string with IsEmpty true.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using System;

namespace NorreRo.Barcode.Model
{
    [Serializable]
    public class BarcodeConfiguration
    {
        public static BarcodeConfiguration CreateConfiguration(DeviceBarcodeConfiguration configuration)
        {
            return new BarcodeConfiguration(configuration.BarcodeInstrumentType, false);
        }

        public static BarcodeConfiguration CreateEmptyConfiguration()
        {
            return new BarcodeConfiguration(string.Empty, true);
        }

        /// <summary>
        /// Lets derived types create a configuration with IsEmpty false.
        /// </summary>
        protected BarcodeConfiguration(string barcodeReaderType) : this(barcodeReaderType, false) { }

        private BarcodeConfiguration() { }

        private BarcodeConfiguration(string barcodeReaderType, bool isEmpty)
        {
            BarcodeReaderType = barcodeReaderType;
            IsEmpty = isEmpty;
        }

        public string BarcodeReaderType { get; set; }
        public bool IsEmpty { get; set; }
    }
}
