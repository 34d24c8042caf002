using System;
using System.Collections.Generic;
using NorreRo.Barcode.Model;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Barcode.ViewModel.BarcodeReaderDetails
{
    public partial class BarcodeReaderViewModel
    {
        /// <summary>
        /// One reader of the reader details screen; its translations and validation changes go to
        /// that screen. Without a screen (a clone) it keeps its own empty translations.
        /// </summary>
        protected BarcodeReaderViewModel(BarcodeBaseViewModel parentViewModel, Guid id, int numberAsciiValue,
            string manufacturer, string model, string serialNumber, string customBarcodeType,
            EnumListItem<BarcodeType> barcodeType, EnumListItem<Position> position,
            IEnumerable<BarcodePosition> barcodePositions, bool fromDevice)
        {
            this.id = id;
            NumberAsciiValue = numberAsciiValue;
            this.manufacturer = manufacturer;
            this.model = model;
            this.serialNumber = serialNumber;
            this.customBarcodeType = customBarcodeType;
            this.barcodeType = barcodeType;
            this.position = position;
            FromDevice = fromDevice;
            if (parentViewModel != null)
            {
                translations = () => parentViewModel.Translations;
                updateParentErrors = parentViewModel.UpdateParentErrors;
                updateParentMessages = parentViewModel.UpdateParentMessages;
            }

            InitializeConstructor(barcodePositions);
        }
    }
}
