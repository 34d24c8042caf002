/*
 * Holds one barcode system's condition ratings, six GoodAcceptablePoorNaOption values plus the
 * BarcodeId they belong to, copied out of a SystemCondition test. The static factory unwraps each
 * wrapped rating through its Value.
 */
using System;

namespace NorreRo.Barcode.Model.Specification
{
	public class SystemConditionSpecificationData
	{

        public GoodAcceptablePoorNaOption BarcodeReadersDevice
		{
			get;
			set;
		}
		public GoodAcceptablePoorNaOption BarcodeReadersCables
		{
			get;
			set;
		}
        public GoodAcceptablePoorNaOption BarcodeReadersWindow
		{
			get;
			set;
		}
        public GoodAcceptablePoorNaOption BarcodeReadersMirror
		{
			get;
			set;
		}
        public GoodAcceptablePoorNaOption BarcodeReadersCameraLighting
		{
			get;
			set;
		}
        public GoodAcceptablePoorNaOption BarcodeReadersSupportStructure
		{
			get;
			set;
		}

		/// <summary>
		/// Links these ratings to one barcode, so the list in BarcodeSpecificationData can hold
		/// several such records.
		/// </summary>
		public Guid BarcodeId { get; set; }

	    /// <summary>
	    /// Private and empty, so outside code must use the full constructor or the factory.
	    /// </summary>
	    private SystemConditionSpecificationData()
	    {
            
	    }

		public SystemConditionSpecificationData(GoodAcceptablePoorNaOption barcodeReadersDevice, GoodAcceptablePoorNaOption barcodeReadersCables, GoodAcceptablePoorNaOption barcodeReadersWindow, GoodAcceptablePoorNaOption barcodeReadersMirror, GoodAcceptablePoorNaOption barcodeReadersCameraLighting, GoodAcceptablePoorNaOption barcodeReadersSupportStructure, Guid barcodeId)
		{
			BarcodeReadersDevice = barcodeReadersDevice;
			BarcodeReadersCables = barcodeReadersCables;
			BarcodeReadersWindow = barcodeReadersWindow;
			BarcodeReadersMirror = barcodeReadersMirror;
			BarcodeReadersCameraLighting = barcodeReadersCameraLighting;
			BarcodeReadersSupportStructure = barcodeReadersSupportStructure;
		    BarcodeId = barcodeId;
		}


	    /// <summary>
	    /// Returns null for a null test rather than throwing; otherwise every rating wrapper must
	    /// be non-null, since each is read through .Value, and BarcodeReadersWindowGlass feeds
	    /// BarcodeReadersWindow.
	    /// </summary>
	    public static SystemConditionSpecificationData CreateConditionSpecificationData(SystemCondition test)
		{
            if (test == null)
			{
				return null;
			}
			return new SystemConditionSpecificationData(
				test.BarcodeReadersDevice.Value,
				test.BarcodeReadersCables.Value,
				test.BarcodeReadersWindowGlass.Value,
                test.BarcodeReadersMirror.Value,
                test.BarcodeReadersCameraLighting.Value,
                test.BarcodeReadersSupportStructure.Value,
                test.BarcodeId);
		}

    }
}
